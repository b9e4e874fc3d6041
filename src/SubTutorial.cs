// The level-1 guides replayed after the main tutorial is done, while g_bGuidInOneLevel is set: the
// same tasks in the same order. A guide's hint arms the next step; doing it moves on.
public class SubTutorial
{
    public static bool g_bGuidInOneLevel;
    public static SubTutorial Instance;

    public EuTutorialTask m_euNextGuide = EuTutorialTask.eu_to_leftrotate;
    bool m_bSetNext;

    public SubTutorial()
    {
        Instance = this;
    }

    public void EnableSetNextFlag()
    {
        m_bSetNext = true;
    }

    public void SetNextStepTask()
    {
        if (!m_bSetNext) {
            return;
        }
        m_bSetNext = false;
        m_euNextGuide++;
        if (m_euNextGuide == EuTutorialTask.eu_finish) {
            g_bGuidInOneLevel = false;
        }
    }
}
