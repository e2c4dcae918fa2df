/*
 * Queues analytics records as url elements wrapped in CDATA, appended to data.xml under the
 * persistent data path, and uploads them in batches through the SocialConnect component on the
 * MainDriver object. onSessionStart sets the paths. It then closes a session left open by an
 * earlier run, or uploads leftover records, before writing a new session timestamp file and
 * appending a sessions/start record. onLogEvent appends events/add records and starts an upload
 * once the file holds enough records. An upload moves data.xml into dataTemp.xml and keeps
 * isUploadInProgress set until dataUploadedSuccessfullyCallBack either deletes that batch or
 * merges it back.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Collections;

public class SKAnalytics
{
	/// <summary>
	/// onLogEvent starts an upload once data.xml holds this many url records or more, session
	/// records included; e.g. one start record plus seven events reaches 8.
	/// </summary>
	private const int maxSavedEventsList = 8;
	
	private string analyticsDataPath;
	private string xmlDataPath;
	private string xmlDataPathTemp;
	private string sessionDetailsPath;
	/// <summary>
	/// Set just before a batch is handed to SocialConnect and cleared only in the callback; while
	/// set, sendEventDetailsToServer returns at once and new records wait in data.xml.
	/// </summary>
	private bool isUploadInProgress = false;
	
	public enum SERVER_REQUEST_RESPONSE
	{
		Success=1,
		Failed=2
	}
	
	private static SKAnalytics _instance;
	
	public static SKAnalytics Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new SKAnalytics();
			}
			return _instance;
		}
	}
	
	public void onSessionStart(int gameLevel)
	{
		analyticsDataPath = Application.persistentDataPath + "/AnalyticsData";
		xmlDataPath = analyticsDataPath + "/data.xml";
		xmlDataPathTemp = analyticsDataPath + "/dataTemp.xml";
		sessionDetailsPath = analyticsDataPath + "/sessionDetails.plist";
		
		if(!File.Exists(analyticsDataPath))
		{
			Utility.checkDirectory(analyticsDataPath);
		}
		
		bool isDataUploaded = true;
		
		// A session file that is still present means the previous session never ended, so
		// onSessionEnd closes it using the stored start time and uploads. Otherwise any queued
		// records are uploaded on their own.
		if(File.Exists(sessionDetailsPath))
		{
			isDataUploaded = onSessionEnd();
		}
		else if(File.Exists(xmlDataPath))
		{
			sendEventDetailsToServer();
		}

		string timeStamp = TimerController.SharedInstance().GetTimeStamp().ToString();

		Hashtable sessionDetailsTable = new Hashtable();
		sessionDetailsTable["sessionTimeStamp"] = timeStamp;
		
		// The presence of this file marks the session as open, and onSessionEnd and onLogEvent
		// read sessionTimeStamp from it.
		PListManager.SavePlistToFile(sessionDetailsPath, sessionDetailsTable);
		sessionDetailsTable = null;

		// The country name comes from the fixed en-GB culture's region, not from the device
		// settings.
		CultureInfo cultureInfo = new CultureInfo("en-GB");
		RegionInfo regionInfo = new RegionInfo(cultureInfo.Name);
		
		string userID = DownloadContentManager.getInstance().getSKUserID();
		string gameVersion = DownloadContentManager.getInstance().getGameVersion();
		
		string deviceOS = SystemInfo.operatingSystem.ToString();
		
		string deviceType = SystemInfo.deviceType.ToString();
		
		string startTimeStamp = timeStamp;
		
		string countryName = regionInfo.DisplayName;
		
		cultureInfo = null;
		regionInfo = null;
		
		// lat, longi, segment and deviceToken are sent with empty values and jailBroken as 0; the
		// CDATA wrapper keeps the & separators from being parsed as XML.
		string eventStr = "<url><![CDATA[sessions/start?" +
			       		  "deviceOs=" + deviceOS + "&" + "appVersion=" + gameVersion + "&" + "deviceType=" + deviceType + "&" + "udid=" + userID + "&" + "ts=" + startTimeStamp + "&" +
						  "lat=" + "&" + "longi=" + "&" + "countryName=" + countryName + "&" +
						  "segment=" + "&" + 
						  "level=" + gameLevel.ToString() + "&" +
						  "jailBroken=0" + "&" + 
						  "deviceToken=" + "&" +
						  "idfa=" + DownloadContentManager.getInstance().getIDFA() + 
						  "]]></url>";
		
		string fileData = string.Empty;
		
		if(File.Exists(xmlDataPath))
		{
			fileData = File.ReadAllText(xmlDataPath);
		}
		
		// Each record is appended by reading the whole file and writing it back with the new
		// record at the end.
		fileData += eventStr;

		File.Delete(xmlDataPath);		
		File.WriteAllText(xmlDataPath, fileData);
	}
	
	/// <summary>
	/// Returns false and writes nothing when no session file exists. Otherwise it appends a
	/// sessions/end record carrying the stored start time, removes the session file and starts an
	/// upload.
	/// </summary>
	public bool onSessionEnd()
	{
		string sessionStartTimeStamp = string.Empty; 
		
		if(File.Exists(sessionDetailsPath))
		{
			
			Hashtable sessionDetailsTable = new Hashtable();
			PListManager.ParsePListFile(sessionDetailsPath, ref sessionDetailsTable);
			sessionStartTimeStamp = sessionDetailsTable["sessionTimeStamp"] as string;
		}else
		{
			return false;
		}

		string endTimeStamp = TimerController.SharedInstance().GetTimeStamp().ToString();
		
		CultureInfo cultureInfo = new CultureInfo("en-GB");
		RegionInfo regionInfo = new RegionInfo(cultureInfo.Name);
		
		string userID = DownloadContentManager.getInstance().getSKUserID();
		string gameVersion = DownloadContentManager.getInstance().getGameVersion();
		
		string deviceOS = SystemInfo.operatingSystem.ToString();
		
		string deviceType = SystemInfo.deviceType.ToString();
		
		string countryName = regionInfo.DisplayName;
		
		cultureInfo = null;
		regionInfo = null;
		
		string eventStr = "<url><![CDATA[sessions/end?" +
			"deviceOs=" + deviceOS + "&" + "appVersion=" + gameVersion + "&" + "deviceType=" + deviceType + "&" + "udid=" + userID + "&" + "ts=" + endTimeStamp + "&" +
				"sessionStartTs=" + sessionStartTimeStamp + "&" +
				"lat=" + "&" + "longi=" + "&" + "countryName=" + countryName +
				"]]></url>";
		
		string fileData = string.Empty;
		
		if(File.Exists(xmlDataPath))
		{
			fileData = File.ReadAllText(xmlDataPath);
		}
		
		fileData += eventStr;
		
		File.Delete(xmlDataPath);		
		File.WriteAllText(xmlDataPath, fileData);
		
		// Removing the file closes the session, so a later onSessionStart does not end it a second
		// time.
		File.Delete(sessionDetailsPath);
		
		sendEventDetailsToServer();
		
		return true;
	}
	
	public void onLogEvent(string eventName, Hashtable eventInfo)
	{
		string sessionStartTimeStamp = string.Empty; 
		
		// Without a session file, sessionStartTs is sent with an empty value.
		if(File.Exists(sessionDetailsPath))
		{
			
			Hashtable sessionDetailsTable = new Hashtable();
			PListManager.ParsePListFile(sessionDetailsPath, ref sessionDetailsTable);
			sessionStartTimeStamp = sessionDetailsTable["sessionTimeStamp"] as string;
		}
		
		string eventTimeStamp = TimerController.SharedInstance().GetTimeStamp().ToString();
		
		CultureInfo cultureInfo = new CultureInfo("en-GB");
		RegionInfo regionInfo = new RegionInfo(cultureInfo.Name);
		
		string userID = DownloadContentManager.getInstance().getSKUserID();
		string gameVersion = DownloadContentManager.getInstance().getGameVersion();
		
		string deviceOS = SystemInfo.operatingSystem.ToString();
		
		string deviceType = SystemInfo.deviceType.ToString();
		
		string countryName = regionInfo.DisplayName;
		
		cultureInfo = null;
		regionInfo = null;
		
		// userID is sent both as udid and as userName; the closing CDATA and url tags are added
		// only after the extra parameters.
		string eventStr = "<url><![CDATA[events/add?" +
			"name=" + eventName + "&" + 
				"deviceOs=" + deviceOS + "&" + "appVersion=" + gameVersion + "&" + "deviceType=" + deviceType + "&" + "udid=" + userID + "&" + "userName=" + userID + "&" + "ts=" + eventTimeStamp + "&" +
				"sessionStartTs=" + sessionStartTimeStamp + "&" + 
				"lat=" + "&" + "longi=" + "&" + "countryName=" + countryName;
		
		string addEventInfoStr = string.Empty;
		
		// Each Hashtable entry is added as &key=value in enumeration order, e.g. Category mapped
		// to Ships adds &Category=Ships; a null table adds nothing.
		if(eventInfo != null)
		{
			foreach(DictionaryEntry child in eventInfo)
			{
				addEventInfoStr += "&" + child.Key + "="+ child.Value;
			}
		}
		
		eventStr += addEventInfoStr + "]]></url>";
		
		string fileData = string.Empty;
		
		if(File.Exists(xmlDataPath))
		{
			fileData = File.ReadAllText(xmlDataPath);
		}
		
		fileData += eventStr;
				
		File.WriteAllText(xmlDataPath, fileData);
		
		if(getNumberOfEntriesAvailableInFile()>=maxSavedEventsList)
		{
			sendEventDetailsToServer();
		}
	}
	
	/// <summary>
	/// Returns at once while a batch is in flight or when there is neither queued nor pending data.
	/// </summary>
	void sendEventDetailsToServer()
	{
		if(isUploadInProgress || (!File.Exists(xmlDataPath) && !File.Exists(xmlDataPathTemp)))
		{
			return;
		}
		
		// A batch left in dataTemp.xml by an earlier run, with no callback, is merged back so it
		// is resent with the new records.
		if(File.Exists(xmlDataPathTemp))
		{
			movePendingDataToMainFile();
		}

		SocialConnect mainDriver;
		// Requires a scene object named MainDriver that carries a SocialConnect component.
		mainDriver = GameObject.Find("MainDriver").GetComponent<SocialConnect>();
		
		// The records are wrapped in one root element so the upload body forms a single XML
		// document.
		string rootStr = "<root>" + File.ReadAllText(xmlDataPath) + "</root>";
		
		// The batch stays in dataTemp.xml until the callback, and data.xml is cleared so that new
		// records queue separately from the batch in flight.
		File.WriteAllText(xmlDataPathTemp, File.ReadAllText(xmlDataPath)); 
		
		File.Delete(xmlDataPath);
		
		isUploadInProgress = true;
		mainDriver.uploadAnalyticsDataToSK(DownloadContentManager.getInstance().getAnalyticsServer(),Encoding.UTF8.GetBytes(rootStr),this);
	}

	/// <summary>
	/// On success the sent batch is deleted. On failure it is put back ahead of any records queued
	/// since, so the next upload sends it again.
	/// </summary>
	public void dataUploadedSuccessfullyCallBack(SERVER_REQUEST_RESPONSE status)
	{
		isUploadInProgress = false;
		if(status == SERVER_REQUEST_RESPONSE.Success)
		{
			File.Delete(xmlDataPathTemp);
			Debug.Log("SUCESSFULLY UPLOADED ANALYTICS DETAILS");
		}
		else
		{
			Debug.Log("FAILED TO UPLOAD ANALYTICS DETAILS");
			movePendingDataToMainFile();
		}
	}
	
	/// <summary>
	/// Temp contents go before main contents, e.g. temp A and main B give AB in data.xml, and the
	/// temp file is then deleted. When both are empty or missing, data.xml is left unchanged.
	/// </summary>
	void movePendingDataToMainFile()
	{
		string fileData = string.Empty;
		
		if(File.Exists(xmlDataPathTemp))
		{
			fileData = File.ReadAllText(xmlDataPathTemp);
		}
		
		if(File.Exists(xmlDataPath))
		{
			fileData += File.ReadAllText(xmlDataPath);
		}
		
		if(fileData.Length >= 1)
		{
			File.Delete(xmlDataPath);
			File.WriteAllText(xmlDataPath, fileData);
		}
		
		File.Delete(xmlDataPathTemp);
	}
	
	/// <summary>
	/// Counts non-overlapping url opening tags, resuming the search just past each match; two
	/// records give 2. data.xml must exist, and onLogEvent calls this right after writing it.
	/// </summary>
	private int getNumberOfEntriesAvailableInFile()
	{
		string str = File.ReadAllText(xmlDataPath);
		string word = "<url>";
		int count = 0;
		int index = str.IndexOf(word, 0);
		while(index != -1)
		{
			index = str.IndexOf(word, index + word.Length);
			count++;
		}
		return count;
    }
}
