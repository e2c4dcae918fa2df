/// <summary>
/// Keeps at most one running Episode behind a lazily created shared instance. StartEpisode sets the
/// current episode, Update forwards to it while one exists, and StopEpisode destroys and clears it
/// before marking the current challenge mission completed.
/// </summary>
public class EpisodeControl {
    private static EpisodeControl m_instance;

    private Episode m_Episode;

    public EpisodeControl() {
    }

    public static EpisodeControl SharedInstance() {
        if (m_instance == null) {
            m_instance = new EpisodeControl();
        }
        return m_instance;
    }

    public void StartEpisode(EpisodesInfo _EpisodeInfo, QuadrantSystemInfo _QuadrantSystem, string _QuadrantLabel, string _QuadrantCode, string _OfficerName) {
        Episode Episode = new Episode(_EpisodeInfo, _QuadrantSystem, _QuadrantLabel, _QuadrantCode, _OfficerName);
        if (Episode != null) {
            this.m_Episode = Episode;
        }
    }

    public void Update() {
        if (this.m_Episode != null) {
            this.m_Episode.Update();
        }
    }

    public void StopEpisode() {
        if (this.m_Episode != null) {
            this.m_Episode.Destroy();
            // Clearing the field makes later Update calls no-ops and GetCurrentEpisode return
            // null.
            this.m_Episode = null;
        }
        // Runs even when no episode was active.
        ChallengeControl.SharedInstance().setCurrentMissionCompleted();
    }

    public Episode GetCurrentEpisode() {
        return this.m_Episode;
    }
}
