// Stand-in for the XMLReader class the credits screen declares a field of; the credits are read with PListManager.
/// <summary>
/// The credits screen (CreditsButtonAction) only declares a field of this type and calls nothing on it.
/// </summary>
public class XMLReader
{
}
