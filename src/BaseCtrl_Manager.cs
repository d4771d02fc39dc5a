/*
 * Manages screens as pairs of a controller (BaseCtrl) and a pooled view (BaseView). ViewManager
 * keeps each controller in a static table keyed by Eu_ViewName, so screens are opened, closed and
 * swapped by name. A controller's constructor runs init, which in the shown subclasses registers
 * it and sets view_name. Open either reopens the cached view or takes a new game object from
 * GameObjectPool. The view parents itself under the UI canvas in Start and runs its hooks, while
 * Close plays the "Close" animator state and uses timers to run a callback and destroy itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseCtrl
{
    internal BaseView view;
    internal string view_name;

    internal abstract void init();

    public BaseCtrl()
    {
        // init runs from the base constructor, before any constructor body of the subclass, so
        // view_name and registration are ready once construction ends.
        init();
    }

    internal virtual void Open()
    {
        // BaseView is a Unity object, so after SelfDestroy the cached view compares equal to null
        // here and the next Open fetches a fresh game object from the pool.
        if(view!=null)
        {
            view.Open();
        }
        else
        {
            // A new view is not opened here; its Start does the parenting and runs StartCallBack
            // and OpenCallBack on its first frame.
            GameObject obj = GameObjectPool.Instance.GetObject(view_name);
            if (obj != null)
                view = obj.GetComponent<BaseView>();
            else
                Debug.LogError("生成" + view_name + "失败");
        }
    }

    internal virtual void Close(Action act, float invokeTime,float selfDestroyTime)
    {
        // With no cached view nothing happens, and act is never run.
        if(view!=null)
        {
            view.Close(act, invokeTime, selfDestroyTime);
        }
    }

    internal virtual void Visable(bool is_show)
    {
        if(view!=null)
        {
            view.Visable(is_show);
        }
    }

    internal bool IsViewOpen()
    {
        // Still true while a view is mid-close, until its delayed destroy has run.
        if (view != null)
            return true;
        return false;
    }
}


public abstract class BaseView : MonoBehaviour
{
    private Transform showPart;
    public Transform ShowPart
    {
        get
        {
            if (showPart == null)
            {
                showPart = transform.Find("ShowPart");
            }
            return showPart;
        }
    }

    internal Animator ani;
    internal Animator Ani
    {
        get
        {
            if (ani == null)
            {
                ani = GetComponent<Animator>();
            }
            return ani;
        }
    }
    private Action CloseAction;


    /// <summary>
    /// Runs once per view instance, so StartCallBack is one-time setup and comes before the first
    /// OpenCallBack; later opens reach OpenCallBack through Open.
    /// </summary>
    private void Start()
    {
        Transform UICanvas = GameLoader.Instance.UICanvas.transform;
        if (UICanvas != null)
        {
            transform.SetParent(UICanvas, false);
            transform.localScale = Vector3.one;


            // Anchors at 0 and 1 with zero sizeDelta and position stretch the view over the whole
            // canvas.
            RectTransform rect = (RectTransform)transform;
            rect.anchorMax = Vector2.one;
            rect.anchorMin = Vector2.zero;
            rect.anchoredPosition3D = Vector3.zero;
            rect.sizeDelta = Vector2.zero;


        }
        else
            Debug.LogError(transform.name + ": 找不到UIRoot");

        // In a Unity UI canvas later siblings draw on top, so TopBar is moved last to stay above
        // this view.
        TopBar.Instance.transform.SetAsLastSibling();

        StartCallBack();
        OpenCallBack();

    }


    public void Open()
    {
        // Acts only on an inactive game object: it cancels a pending SelfDestroy and reactivates.
        // Calling it on an active view does nothing.
        if (gameObject.activeSelf == false)
        {
            CancelInvoke("SelfDestroy");
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
            TopBar.Instance.transform.SetAsLastSibling();
            OpenCallBack();
        }
    }

    /// <summary>
    /// Both timers start at this call. For example, with invokeTime 0.4 and selfDestroyTime 0.6,
    /// Act runs after 0.4 s and the object is destroyed after 0.6 s. A second Close before CallBack
    /// fires replaces the stored action.
    /// </summary>
    public void Close(Action Act, float invokeTime, float selfDestroyTime)
    {
        CloseAction = Act;
        CloseCallBack();
        Ani.SetBool("Close", true);
        Invoke("SelfDestroy", selfDestroyTime);
        Invoke("CallBack", invokeTime);
    }

    public void Visable(bool is_show)
    {
        if (ShowPart != null)
            ShowPart.gameObject.SetActive(is_show);
    }

    private void CallBack()
    {
        CloseAction?.Invoke();
        // Cleared so the action runs at most once per Close.
        CloseAction = null;
    }

    private void SelfDestroy()
    {
        Destroy(gameObject);
    }

    internal virtual void CloseCallBack() { }
    internal virtual void StartCallBack() { }
    internal virtual void OpenCallBack() { }
}

public static class ViewManager
{
    /// <summary>
    /// One controller per view name; RegisterCtrl overwrites, so a later controller with the same
    /// name replaces the earlier one.
    /// </summary>
    private static Dictionary<Eu_ViewName, BaseCtrl> view_list = new Dictionary<Eu_ViewName, BaseCtrl>();

    public static bool IsViewOpen(Eu_ViewName view)
    {
        if (view_list.TryGetValue(view, out BaseCtrl ctrl))
        {
            return ctrl.IsViewOpen();
        }
        return false;
    }

    /// <summary>
    /// Opening depends on closing: if close is not registered, open is not opened either. With
    /// invokeTime 0 the target opens in this call, right after the close starts; otherwise it opens
    /// from the close callback.
    /// </summary>
    public static void SwitchView(Eu_ViewName close, Eu_ViewName open, float invokeTime = 0, float selfDestroyTime = 0.6f)
    {
        Action CloseCallBack;
        CloseCallBack = () =>
        {
            if (view_list.TryGetValue(open, out BaseCtrl ctrl))
            {
                ctrl.Open();
            }
        };

        if (view_list.TryGetValue(close, out BaseCtrl c))
        {
            if (invokeTime == 0)
            {
                c.Close(null, 0, selfDestroyTime);
                CloseCallBack();
            }
            else
                c.Close(CloseCallBack, invokeTime, selfDestroyTime);
        }
    }

    public static void AllViewVisable(bool is_show)
    {
        foreach (var pair in view_list)
        {
            pair.Value.Visable(is_show);
        }
    }

    public static void Open(Eu_ViewName view_name)
    {
        if (view_list.TryGetValue(view_name, out BaseCtrl ctrl))
        {
            ctrl.Open();
            return;
        }

        Debug.LogError("尝试开启不存在的"+view_name);
    }
    /// <summary>
    /// 找到该Ctrl并调用
    /// </summary>
    /// <param name="view_name"></param>
    /// <param name="act">Close结束后回调</param>
    /// <param name="invokeTime">Close过程多少秒执行回调</param>
    /// <param name="selfDestroyTime">Close过程多少秒销毁自己</param>
    public static void Close(Eu_ViewName view_name, Action act = null, float invokeTime = 0, float selfDestroyTime = 0.6f)
    {
        if (view_list.TryGetValue(view_name, out BaseCtrl ctrl))
        {
            ctrl.Close(act, invokeTime, selfDestroyTime);
            return;
        }

        Debug.Log("尝试关闭不存在的" + view_name);
    }

    public static void CloseAll()
    {
        foreach (var pair in view_list)
        {
            // Uses no callback and the same 0.6 s destroy delay as the Close default.
            pair.Value.Close(null, 0, 0.6f);
        }
    }
    /// <summary>
    /// 只在Base构造函数中被调用
    /// </summary>
    /// <param name="view_name"></param>
    /// <param name="base_ctrl"></param>
    public static void RegisterCtrl(Eu_ViewName view_name, BaseCtrl base_ctrl)
    {
        view_list[view_name] = base_ctrl;
    }
}
