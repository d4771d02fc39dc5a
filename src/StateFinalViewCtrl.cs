/*
 * Controller for the result screen; it passes StateCase to the view only when one exists.
 */
using UnityEngine;


public class StateFinalViewCtrl : BaseCtrl
{
    public static StateFinalViewCtrl Instance;

    internal override void init()
    {
        ViewManager.RegisterCtrl(Eu_ViewName.StateFinalView, this);
        Instance = this;
        view_name = "StateFinalView";
    }

    public void StateCase(bool is_win)
    {
        if (view != null)
            ((StateFinalView)view).StateCase(is_win);
    }
}
