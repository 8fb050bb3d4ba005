/// <summary>
/// Only raises isBusy when run; nothing in this class lowers it again.
/// </summary>
public class Action1 : SceneActionBase
{
    public int scenarioEntry = -1;

    public override void DoAction()
    {
        isBusy = true;
    }
}
