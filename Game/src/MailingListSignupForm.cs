using UnityEngine;
using UnityEngine.UI;
using Weltafen;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TMPro;

/// <summary>
/// Validates the typed address and posts it to a Mailchimp list. The API key is supplied through
/// Initialize, and the list and interest IDs come from the mailing-list config.
/// </summary>
public class MailingListSignupForm : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField]
    protected TMP_InputField _emailInputField;
    [SerializeField]
    protected Button _submitEmailButton;

    //User Defined
    protected string _apiKey;

    //Private constants that can't be modified outside of this class.
    private const string DataFormat = "{{\"email_address\":\"{0}\", \"status\":\"subscribed\", \"interests\":{{\"{1}\":true}} }}";

    //Events
    public System.Action<string> OnEmailFieldUpdated = email => { };
    public System.Action<bool> OnSubmitEmailPressed = wasValidEmail => { };

    public TMP_InputField emailInputField
    {
        get
        {
            return _emailInputField;
        }
    }

    public Button submitEmailButton
    {
        get
        {
            return _submitEmailButton;
        }
    }

    /// <summary>
    /// Adds listeners on every call, so calling it twice doubles each callback.
    /// </summary>
    public void Initialize(string apiKey)
    {
        _apiKey = apiKey;
        _emailInputField.onValueChanged.AddListener(HandleEmailFieldUpdated);
        _submitEmailButton.onClick.AddListener(HandleSubmitEmailPressed);
    }

    protected void HandleEmailFieldUpdated(string text)
    {
        OnEmailFieldUpdated(text);
    }

    /// <summary>
    /// OnSubmitEmailPressed fires whether or not the address passed validation, so listeners can
    /// show an error.
    /// </summary>
    protected void HandleSubmitEmailPressed()
    {
        bool isValidEmail = IsValidEmail(_emailInputField.text);

        if (isValidEmail)
        {
            SubmitEmail();
        }

        // This reports only validation; the request result is logged later by the coroutine.
        OnSubmitEmailPressed(isValidEmail);
    }

    protected void SubmitEmail()
    {
        Subscribe(_emailInputField.text, _apiKey);
    }

    public bool IsValidEmail(string email)
    {
        // A new Regex object is built on each call. Matching ignores case, so uppercase
        // letters pass the local-part and domain checks.
        Regex regex = new Regex(@"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-0-9a-z]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$", RegexOptions.IgnoreCase);

        return regex.IsMatch(email);
    }

    /// <summary>
    /// Submits the specified email address to the specified mailchimp account/list
    /// </summary>
    public void Subscribe(string email, string apiKey)
    {
        // Validates again, because Subscribe is public and can be called directly.
        if (IsValidEmail(email))
        {
            WWW www = BuildWWW(email, apiKey);

            if (www != null)
            {
                StartCoroutine(SendToMailChimp(www));
            }
        }
        else
        {
            Debug.Log("MailChimp — Invalid email");
        }
    }

    /// <summary>
    /// Executed by the coroutine, the WWW request to mailchimp
    /// </summary>
    IEnumerator SendToMailChimp(WWW www)
    {
        // Waits until the request finishes; an empty error string counts as success.
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("MailChimp — Subscribe success");
            VersusManager.Singleton.PostEvent("Join Mailing List", 1, null);
        }
        else
        {
            Debug.Log("MailChimp — Subscribe error: " + www.error);
        }
    }

    /// <summary>
    /// Builds the WWW request from the user-defined settings in this component
    /// </summary>
    WWW BuildWWW(string email, string apiKey)
    {
        // Prepare the authentication headers
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Authorization", "apikey " + apiKey);

        // Encode email member and list into Json data
        string data = string.Format(DataFormat, email, MainController.Singleton().mailingListConfig.interestId);
        // The address is inserted into the JSON without escaping, and the payload is encoded as
        // ASCII, so non-ASCII characters are lost.
        byte[] bdata = System.Text.Encoding.ASCII.GetBytes(data);

        // The key should be in the form "key-xxxxx" where the bit after the hypen is my server identifier
        string[] splitKey = apiKey.Split('-');
        // Only a key with exactly one hyphen is accepted; the part after it becomes the server
        // subdomain in the URL. No request is made otherwise.
        if (splitKey.Length != 2)
        {
            Debug.LogError("MailChimp — Invalid API Key format");
            return null;
        }

        string server = splitKey[1];

        // Build the URL from the settings
        string url = string.Format(MainController.Singleton().mailingListConfig.urlFormat, server, MainController.Singleton().mailingListConfig.listId);

        // Make the WWW request to mailchimp with our data... Basic name-value pairs wont work here. Need to encode as JSON data and manually post it...
        WWW www = new WWW(url, bdata, headers);

        // Done
        return www;
    }

}
