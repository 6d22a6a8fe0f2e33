/*
 * Acts as one choice button in a SurveyPanel. Setting Choice stores the choice and shows its text.
 * Clicked passes that choice to the nearest parent SurveyPanel, which Awake finds.
 */
using TMPro;
using UnityEngine;

public class SurveyButton : MonoBehaviour
{
    public TextMeshProUGUI choiceText;
    private SurveyPanel surveyPanel;

    private SurveyChoice _choice;

    public SurveyChoice Choice {
        set
        {
            _choice = value;
            choiceText.text = _choice.choiceText;
        }
    }
    
    private void Awake()
    {
        surveyPanel = GetComponentInParent<SurveyPanel>();
    }

    public void Clicked()
    {
        Debug.Log("Chose " + _choice);
        surveyPanel.Choose(_choice);
    }
}
