/*
 * Controller for the menu screen, registered under MenuView.
 */
using UnityEngine;


public class MenuVIewCtrl : BaseCtrl
{
    public static MenuVIewCtrl Instance;

    internal override void init()
    {
        ViewManager.RegisterCtrl(Eu_ViewName.MenuView, this);
        Instance = this;
        view_name = "MenuView";
    }

}
