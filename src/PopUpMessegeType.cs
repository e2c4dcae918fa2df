/// <summary>
/// Messages of the one-button notices, given to PopUp.CreateOKpopups as ints; each equals the
/// POPUP_ID of the notice it shows.
/// </summary>
public enum PopUpMessegeType
{
	InSufficentDilithium = (int)PopUp.POPUP_ID.POPUP_INSUFFICIENT_DILITHIUM
}
