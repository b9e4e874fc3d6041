using UnityEngine;

// The main tutorial's progress: the step to teach next, kept in PlayerPrefs. A step's hint arms
// it (EnableToNextStepTask); doing it then moves on (SetNextStepTask).
public class TutorialControl
{
    const string KEY_TUTORIAL_STEP = "TutorialStep";

    public EuTutorialTask m_euTutorialNextStep;
    bool m_bEnableNextStep;

    public TutorialControl()
    {
        m_euTutorialNextStep = (EuTutorialTask)PlayerPrefs.GetInt(KEY_TUTORIAL_STEP, (int)EuTutorialTask.eu_enter_level);
    }

    public bool IsFinish()
    {
        return m_euTutorialNextStep == EuTutorialTask.eu_finish;
    }

    public void EnableToNextStepTask()
    {
        m_bEnableNextStep = true;
    }

    public void SetNextStepTask()
    {
        if (!m_bEnableNextStep || IsFinish()) {
            return;
        }
        m_bEnableNextStep = false;
        m_euTutorialNextStep++;
        PlayerPrefs.SetInt(KEY_TUTORIAL_STEP, (int)m_euTutorialNextStep);
    }
}
