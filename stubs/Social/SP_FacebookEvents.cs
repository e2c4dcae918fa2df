// Stand-in for Stan's Assets' SP_FacebookEvents: the names of SPFacebook's events.
/// <summary>
/// The events SPFacebook dispatches.
/// </summary>
public class SP_FacebookEvents
{
	public const string INITED = "facebook_inited";
	/// <summary>
	/// SPFacebook in these stubs never dispatches this, USER_DATA_LOADED, FRIENDS_DATA_LOADED,
	/// POST_SUCCEEDED, GAME_FOCUS_CHANGED or LIKES_LIST_LOADED, since each of its requests fails.
	/// </summary>
	public const string AUTHENTICATION_SUCCEEDED = "facebook_authentication_succeeded";
	public const string AUTHENTICATION_FAILED = "facebook_authentication_failed";
	public const string USER_DATA_LOADED = "facebook_user_data_loaded";
	public const string USER_DATA_FAILED_TO_LOAD = "facebook_user_data_failed_to_load";
	public const string FRIENDS_DATA_LOADED = "facebook_friends_data_loaded";
	public const string FRIENDS_FAILED_TO_LOAD = "facebook_friends_failed_to_load";
	public const string POST_SUCCEEDED = "facebook_post_succeeded";
	public const string POST_FAILED = "facebook_post_failed";
	public const string GAME_FOCUS_CHANGED = "facebook_game_focus_changed";
	public const string PLAYER_SCORES_REQUEST_COMPLETE = "facebook_player_scores_request_complete";
	public const string APP_SCORES_REQUEST_COMPLETE = "facebook_app_scores_request_complete";
	public const string SUBMIT_SCORE_REQUEST_COMPLETE = "facebook_submit_score_request_complete";
	public const string DELETE_SCORES_REQUEST_COMPLETE = "facebook_delete_scores_request_complete";
	public const string LIKES_LIST_LOADED = "facebook_likes_list_loaded";
}
