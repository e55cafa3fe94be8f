using UnityEngine;

[CreateAssetMenu( menuName = "ScriptableObject/MailingListConfig", fileName = "NewMailingListConfig" ) ]
public class MailingListConfig : ScriptableObject
{
    [SerializeField] protected string _apiKeyPlayerSelectWidget;
    [SerializeField] protected string _apiKeyMailingListPopup;
    [SerializeField] protected string _listId;
    [SerializeField] protected string _interestId;

    // ---------------
    public string apiKeyPlayerSelectWidget { get { return _apiKeyPlayerSelectWidget; } }
    public string apiKeyMailingListPopup { get { return _apiKeyMailingListPopup; } }
    public string listId { get { return _listId; } }
    public string interestId { get { return _interestId; } }
}
