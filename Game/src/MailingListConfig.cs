/*
 * Stores the settings for adding members to a mailing list through a web API: two API keys, a list
 * id, an interest id and a URL format. Values are set on the asset and exposed only through
 * read-only properties.
 */
using UnityEngine;

[CreateAssetMenu( menuName = "ScriptableObject/MailingListConfig", fileName = "NewMailingListConfig" ) ]
public class MailingListConfig : ScriptableObject
{
    [SerializeField] protected string _apiKeyPlayerSelectWidget;
    [SerializeField] protected string _apiKeyMailingListPopup;
    [SerializeField] protected string _listId;
    [SerializeField] protected string _interestId;
    // {0} is the server named by the API key's suffix, {1} the list id.
    [SerializeField] protected string _urlFormat = "https://{0}.api.mailchimp.com/3.0/lists/{1}/members/";

    // ---------------
    public string apiKeyPlayerSelectWidget { get { return _apiKeyPlayerSelectWidget; } }
    public string apiKeyMailingListPopup { get { return _apiKeyMailingListPopup; } }
    public string listId { get { return _listId; } }
    public string interestId { get { return _interestId; } }
    public string urlFormat { get { return _urlFormat; } }
}
