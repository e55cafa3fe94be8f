using System;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
using System.Text;

#region UNITY_JSON

namespace Weltafen
{
	[Serializable]
	public struct NetRequestStatus
	{
		[Serializable]
		public struct Error
		{
			public string message;
			public int code;
		}
		
		public Error error;

		public bool requestFailed;

		public bool HasError
		{
			get
			{
				// A transport failure counts as an error even when the server sent no error code;
				// code 0 with no failure means success.
				return requestFailed || (error.code != 0);
			}
		}
		public override string ToString()
		{
			return "[NetRequestStatus]: " + this.error.message + " (Code: " + this.error.code + ")";
		}
	}

	[Serializable]
	public struct JSONLocation
	{
		public float latitude;
		public float longitude;
		
		public JSONLocation(Vector2 vecLocation)
		{
			latitude = vecLocation.x;
			longitude = vecLocation.y;
		}
		
		public static implicit operator JSONLocation(Vector2 vecLocation)
		{
			return new JSONLocation(vecLocation);
		}
	}
	
	[Serializable]
	public struct JSONDoc : IComparable<JSONDoc>
	{
		public int order;
		public string label;
		public string url;
		
		public override string ToString()
		{
			return "[DOC #" + order + "] " + url + " (" + label + ")";
		}

		public int CompareTo(JSONDoc doc)
		{
			// Subtraction ordering; fine for small order values but would overflow for values far
			// apart near int limits.
			return order - doc.order;
		}
	}
	
	
	[Serializable]
	public struct JSONAgreement
	{
		public string agreementId;
		public string effectiveAt;
		public JSONDoc[] documents;
		
		public bool IsValid
		{
			// Only a null id marks the agreement invalid; an empty id still counts as valid.
			get { return this.agreementId != null; }
		}
	}

	
	[Serializable]
	public struct JSONResponseRegCheck
	{
		public string jsonrpc;
		public string id;
		public string result;
		public NetRequestStatus error;
		
		/// <summary>
		/// Ordinal-insensitive culture compare against "ok"; a null result compares as not equal,
		/// so IsOk is false.
		/// </summary>
		public bool IsOk { get { return string.Compare(this.result, "ok") == 0; } }
	}
	
	/// <summary>
	/// A progress event that can be used to track state of a VTP
	/// </summary>
	public class VsJSONProgressEvent
	{
		public string eventName;
		public string startedAt;
		public string endedAt;
		public int value;

		public VsJSONProgressEvent(string _str_eventName, DateTime _startedAt, DateTime _endedAt, int _value)
		{
			this.eventName	= _str_eventName;
			// The format string appends a literal Z but does not convert to UTC, so callers must
			// pass UTC times for the suffix to be true.
			this.startedAt	= _startedAt.ToString("yyyy-MM-ddTHH:mm:ss.ffffffZ");
			this.endedAt	= _endedAt.ToString("yyyy-MM-ddTHH:mm:ss.ffffffZ");
			this.value		= _value;
		}

		public void UpdateEndedAt(DateTime _endedAt)
		{
			this.endedAt = _endedAt.ToString("yyyy-MM-ddTHH:mm:ss.ffffffZ");
		}

		public void UpdateValue(int _value)
		{
			this.value = _value;
		}
	}
	
	/// <summary>
	/// Contains various functions relating to JSON communication.
	/// </summary>
	public class VsJson
	{
		public static UnityWebRequest PrepJsonRequest(System.Object objJson)
		{
			// The whole request body is logged when verbosity shows everything.
			string str_json_stringified = Newtonsoft.Json.JsonConvert.SerializeObject(objJson);
			VsLogger.Log(str_json_stringified);
			
			UnityWebRequest uwr = PrepJsonRequest(str_json_stringified);
			
			return uwr;
		}
		
		public static UnityWebRequest PrepJsonRequest(string strJson)
		{
			string url = VersusManager.Singleton.UrlRpc;

			UnityWebRequest uwr = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST);
			
			// upload configuration:
			uwr.SetRequestHeader("Content-Type", "application/json; charset=utf-8");

			
			// The body is encoded as UTF-8 to match the charset declared in the Content-Type
			// header.
			byte[] buffer_response = System.Text.Encoding.UTF8.GetBytes(strJson);
			UploadHandlerRaw up = new UploadHandlerRaw(buffer_response);
			uwr.uploadHandler = up;
			
			// download configuration:
			uwr.downloadHandler = new DownloadHandlerBuffer();

			return uwr;
		}

		/// <summary>
		/// Converts a collection of type T, into a List<T> type.
		/// </summary>
		/// <returns>The collection to list.</returns>
		/// <param name="jsonCollection">Json collection.</param>
		/// <typeparam name="T">The generic type try to convert this JSON collection into.</typeparam>
		public static List<T> ConvertCollectionToList<T>(JSONResultCollection<T> jsonCollection)
		{
			// Copies the array into a new list; a null collection throws here.
			return new List<T>(jsonCollection.collection);
		}
	}

	/// <summary>
	/// Manages, acquisition, tracking, and updating of device location range data.
	/// </summary>
	[System.Serializable]
	public class VsLocationManager
	{
		protected LocationService _gpsService;
		protected LocationInfo? _gpsLocation = null;

		/// <summary>
		/// Determines whether this instance has a valid location
		/// </summary>
		public bool HasLocation
		{
			get { return _gpsLocation != null; }
		}
		
		/// <summary>
		/// Gets the device location as a Vector2.
		/// </summary>
		/// <value>A Vector2 representing the device's current location.</value>
		public Vector2 Location
		{
			// Without a fix this returns (0,0), which is also a valid coordinate, so check
			// HasLocation first.
			get { return _gpsLocation != null ? new Vector2(_gpsLocation.Value.latitude, _gpsLocation.Value.longitude) : Vector2.zero; }
		}


		public VsLocationManager()
		{

		}
		
		/// <summary>
		/// Update this instance's current location.
		/// </summary>
		public void Update()
		{
			if (_gpsService == null)
			{
				_gpsService = new LocationService();
				_gpsService.Start();
			}

			// Only the first reading while running is kept and the service is stopped, so later
			// Update calls never refresh the location until Restart.
			if (_gpsLocation == null && _gpsService.status == LocationServiceStatus.Running)
			{
				_gpsLocation = _gpsService.lastData;
				_gpsService.Stop();
			}
		}
		public void Restart()
		{
			if (_gpsService != null)
			{
				// Clearing the stored location makes the next Update take a fresh reading after
				// the service runs again.
				_gpsLocation = null;
				_gpsService.Start();
			}
			else
			{
				_gpsService = new LocationService();
				_gpsLocation = null;
				_gpsService.Start();
			}
		}
	}
}

#endregion
