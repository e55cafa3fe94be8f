/*
 * Team-pick screen setup: applies the shared competitive reskin and then shows a label naming the
 * current team in upper case, such as "<NAME>'S TURN TO PICK".
 */
using UnityEngine;
using TMPro;

public class SetupCompetitiveModeGuesserPackSelect : SetupCompetitiveModeUI
{
    [Header("References")]
    [SerializeField]
    protected SetupCompetitiveModeUIBasic _setupCompetitiveModeUIBasic;
    [SerializeField]
    protected TextMeshProUGUI _teamText;
    public override void SetupUI()
    {
        _setupCompetitiveModeUIBasic.SetupUI();
        _teamText.gameObject.SetActive(true);
        _teamText.text = string.Format("{0}'S TURN TO PICK", CompetitiveModeManager.Singleton().GetCurrentTeamDefinition().teamName.ToUpper());
    }
}
