/*
 * Editor-creatable asset holding the sprite, color, size and font choices for the open button and
 * its notification badge. These are grouped in one serializable struct field.
 */
using UnityEngine;
using TMPro;

namespace Weltafen
{
	[CreateAssetMenu(fileName = "VsUIGameUISettings", menuName = "Versus/UI/GameUISettings")]
	public class VsUIGameUISettings : ScriptableObject 
	{
		[System.Serializable]
		public struct OpenWeltafenButtonSettings
		{
			/// <summary>
			/// Header attributes only add captions that group these fields in the inspector.
			/// </summary>
			[Header("Open Weltafen Button")]
			public Sprite ButtonSprite;
			public Color ButtonImageColor;
			public Vector2 ButtonImageSize;
			public Color ButtonOnPressColor;
			
			[Header("Open Weltafen Notifications")]
			public Sprite NotificationsBackgroundSmallSprite;
			public Sprite NotificationBackgroundLargeSprite;
			public Color NotificationsBackgroundImageColor;
			public Vector2 NotificationsBackgroundImageSize;
			public TMP_FontAsset NotificationTextFont;
			public Color NotificationTextFontColor;
			public float NotificationTextFontSize;
		}

		public OpenWeltafenButtonSettings OpenWeltafenButton;
	}
}
