/*
 * An asset that maps each connection page type to a prefab and a code-entry flag. InstantiatePage
 * looks up the definition by type, clones its prefab and hands the clone that definition, which
 * the page's Init then reads.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewConnectionPageConfig", menuName = "ScriptableObject/ConnectionPageConfig")]
public class ConnectionPageConfig : ScriptableObject
{
    [System.Serializable]
    public class ConnectionPageDefintion
    {
        public ConnectionPageType pageType = ConnectionPageType.None;
        public ConnectionPage pagePrefab = null;
        public bool showCodeEntry = false;
    }

    [HideInInspector]
    public List<ConnectionPageDefintion> pageDefinitions = null;


    protected ConnectionPageDefintion GetPageDefintion(ConnectionPageType pageType)
    {
        ConnectionPageDefintion pageDefinition = null;

        // This is a linear scan that keeps the first match. Later entries with a duplicate type
        // are never used, and a type with no entry logs an error and yields null.
        for (int i = 0; i < pageDefinitions.Count; i++)
        {
            if (pageDefinitions[i].pageType == pageType)
            {
                pageDefinition = pageDefinitions[i];
                break;
            }
        }

        if (pageDefinition == null)
        {
            Debug.LogErrorFormat("Could not find page definition for page type '{0}'. Please fix!", pageType);
        }

        return pageDefinition;
    }

    public ConnectionPage InstantiatePage(ConnectionPageType pageType)
    {
        ConnectionPage pageToReturn = null;
        ConnectionPageDefintion pageDefinition = GetPageDefintion(pageType);

        if (pageDefinition != null)
        {
            pageToReturn = GameObject.Instantiate(pageDefinition.pagePrefab);
            pageToReturn.SetDefinition(pageDefinition);
        }

        return pageToReturn;
    }
}
