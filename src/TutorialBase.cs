using System;

// Actions of the base tutorial step: tutorial actions run when the step is done
// (DoTutorialBaseAction); end actions are kept for the end of the tutorial.
public class TutorialBase
{
    private Action tutorialActions;
    private Action endTutorialActions;

    public void AddTutorialAction(Action a)
    {
        tutorialActions += a;
    }

    public void RemoveTutorialAction(Action a)
    {
        tutorialActions -= a;
    }

    public void AddEndTutorialAction(Action a)
    {
        endTutorialActions += a;
    }

    public void DoTutorialBaseAction()
    {
        tutorialActions?.Invoke();
    }
}
