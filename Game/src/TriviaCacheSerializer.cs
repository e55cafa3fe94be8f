#if UNITY_ANDROID
using UnityEngine.Android;
#endif

#if UNITY_EDITOR
    using UnityEditor;
#endif

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

public static class TriviaCacheSerializer
{
	public static string databankFileName = "/categoryDataBank.sbs";

	public static string editorFolderPath = "Assets/EditorSaveData/Editor";

	public static void SerializeCacheData(List<TriviaCache> runtimeTriviaCaches)
	{
		if(Application.platform != RuntimePlatform.WebGLPlayer)
		{
			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Create(Application.persistentDataPath + TriviaCacheSerializer.databankFileName);
			bf.Serialize(file, runtimeTriviaCaches);
			file.Close();
		}
	}
	
	public static List<TriviaCache> DeserializeCacheData()
	{
		if(Application.platform != RuntimePlatform.WebGLPlayer)	
		{
			bool fileExists = File.Exists(Application.persistentDataPath + TriviaCacheSerializer.databankFileName);		
			if(fileExists)
			{
				BinaryFormatter bf = new BinaryFormatter();
				bf.Binder = new CacheSerializationBinder();
				FileStream file = File.Open(Application.persistentDataPath + TriviaCacheSerializer.databankFileName, FileMode.Open);

				List<TriviaCache> ret = null;
				try
				{
					ret = bf.Deserialize(file) as List<TriviaCache>;
				} catch (System.Exception e)
				{
					Debug.LogErrorFormat("Failed to deserialize TriviaCache file. Returning null. Exception handled: {0}", e.Message);
				}

				file.Close();
				return ret;
			} else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}

	public static void DeleteSerializedCacheFile()
	{
		if(File.Exists(Application.persistentDataPath + TriviaCacheSerializer.databankFileName))
		{
			File.Delete(Application.persistentDataPath + TriviaCacheSerializer.databankFileName);
		}
		TriviaCacheManager.Singleton().GenerateFreshCache();
	}

	// Only lets the cache file bring in the game's own types, primitives and generic collections of those
	private class CacheSerializationBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if(type == null || IsAllowedType(type) == false)
			{
				throw new SerializationException("Unexpected type in TriviaCache file: " + typeName);
			}
			return type;
		}

		private static bool IsAllowedType(Type type)
		{
			if(type.IsArray)
			{
				return IsAllowedType(type.GetElementType());
			}

			if(type.IsPrimitive || type.IsEnum || type == typeof(string))
			{
				return true;
			}

			if(type.Assembly == typeof(TriviaCache).Assembly)
			{
				return true;
			}

			if(type.IsGenericType && type.Namespace == "System.Collections.Generic")
			{
				Type[] genericArguments = type.GetGenericArguments();
				for(int i = 0; i < genericArguments.Length; ++i)
				{
					if(IsAllowedType(genericArguments[i]) == false)
					{
						return false;
					}
				}
				return true;
			}

			return false;
		}
	}
}


[System.Serializable]
public class PackArtLayer
{
	public Sprite art;

	public bool excludeFromTyperCallout;

	public bool keepInGuesserGameplayBackground;

	public bool bounceOnPackInfoPopup = false;


	public Sprite GetArt()
	{
		return art;
	}
}
