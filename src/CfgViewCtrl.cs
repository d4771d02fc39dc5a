/*
 * Controller of the settings view: registers Eu_ViewName.CfgView with ViewManager, which opens
 * the "CfgView" prefab from the pool.
 */
using UnityEngine;

public class CfgViewCtrl : BaseCtrl
{
    internal override void init()
    {
        ViewManager.RegisterCtrl(Eu_ViewName.CfgView, this);
        view_name = "CfgView";
    }
}
