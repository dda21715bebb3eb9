/*
 * One production slot of a bonfire. The caller sets an integer state, the item being produced, a
 * countdown and the button prices, and receives buy, take and speed-up presses through Listen.
 * SetState maps its integer onto Condition, and ChangeState sets every indicator explicitly for
 * that state, so the result never depends on the previous state. SetItem also tags the
 * interactable component with an id built from the item. SetBlink drives a pulse animation only
 * while the slot is visible and only when the value changes.
 */
using Acme.Helpers;
using InteractableInterface.StandartView;
using Other.UISupport;
using Survival.Widgets.UI.Button;
using System;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;

public class UIBonfireProgressSlot : MonoBehaviour
{
    [SerializeField]
    private Survival.Widgets.UIDragContainerDisplay _output;

    [SerializeField]
    private Image _background;

    [SerializeField]
    private Image _readyBackground;

    [SerializeField]
    private Image _lock;

    [SerializeField]
    private Image _image;

    [SerializeField]
    private Text _count;

    [SerializeField]
    private Text _timer;

    [SerializeField]
    private UISimpleButton _take;

    [SerializeField]
    private UISimpleButton _buy;

    [SerializeField]
    private UISimpleButton _speedUp;

    [SerializeField]
    private InteractableComponent _interactable;

    [SerializeField]
    private Animator _animator;

    /// <summary>
    /// Integers passed to SetState map in declaration order: 0 is Locked, 1 Empty, 2 InProgress and
    /// 3 Ready.
    /// </summary>
    private enum Condition
    {
        Locked,
        Empty,
        InProgress,
        Ready
    }

    private readonly int _pulse = Animator.StringToHash("Blink");

    public void Listen(Action onBuy, Action onTake, Action onSpeedUp)
    {
        _take.Listen(onTake);
        _buy.Listen(onBuy);
        _speedUp.Listen(onSpeedUp);
    }

    public void Unlisten()
    {
        _take.Unlisten();
        _buy.Unlisten();
        _speedUp.Unlisten();
    }

    /// <summary>
    /// Any other integer reaches the default branch and leaves the display unchanged.
    /// </summary>
    public void SetState(int state)
    {
        ChangeState((Condition)state);
    }

    private void ChangeState(Condition condition)
    {
        switch (condition)
        {
            // Locked shows the lock and the buy button, and InProgress shows the timer and
            // speed-up. Ready switches to the ready background, shows take and makes the item
            // image a raycast target. Empty shows only the base background.
            case Condition.Locked:
                _background.Activate();
                _readyBackground.Deactivate();
                _lock.Activate();
                _timer.Deactivate();
                _buy.Activate();
                _take.Deactivate();
                _image.raycastTarget = false;
                _speedUp.Deactivate();
                return;

            case Condition.Empty:
                _background.Activate();
                _readyBackground.Deactivate();
                _lock.Deactivate();
                _timer.Deactivate();
                _buy.Deactivate();
                _take.Deactivate();
                _image.raycastTarget = false;
                _speedUp.Deactivate();
                return;

            case Condition.InProgress:
                _background.Activate();
                _readyBackground.Deactivate();
                _lock.Deactivate();
                _timer.Activate();
                _buy.Deactivate();
                _take.Deactivate();
                _image.raycastTarget = false;
                _speedUp.Activate();
                return;

            case Condition.Ready:
                _background.Deactivate();
                _readyBackground.Activate();
                _lock.Deactivate();
                _timer.Deactivate();
                _buy.Deactivate();
                _take.Activate();
                _image.raycastTarget = true;
                _speedUp.Deactivate();
                return;

            default:
                return;
        }
    }

    public void SetItem(Item item, int count = 1)
    {
        _image.Activate();
        _count.Activate();
        // The interactable id is "Output" followed by the item's Uid.Uid value.
        _interactable.SetComponentUid("Output" + item.Uid.Uid);

        _image.SetSprite(item.Icon);
        _count.text = count.ToString();
    }

    public void ResetItem()
    {
        _count.Deactivate();
        _image.Deactivate();
    }

    public void SetTimer(int time)
    {
        // Only minutes and seconds are shown. 125 gives "02:05", and 3725 (1 h 2 min 5 s) also
        // gives "02:05" because hours are dropped.
        TimeSpan ts = TimeSpan.FromSeconds(time);

        string currentTime = String.Format("{0:00}:{1:00}",
                                            ts.Minutes, ts.Seconds);
        _timer.text = currentTime;
    }

    public void SetCostBuy(int buyCost)
    {
        // The price goes into the first Text found under the button, so each price button needs a
        // Text child.
        _buy.GetComponentInChildren<Text>().text = buyCost.ToString();
    }

    public void SetCostSpeedup(int cost)
    {
        _speedUp.GetComponentInChildren<Text>().text = cost.ToString();
    }

    public void SetBlink(bool cond)
    {
        // Skipped while the slot is inactive in the hierarchy. The animator is written only when
        // the bool differs from its current value.
        if(!gameObject.activeInHierarchy)
        {
            return;
        }

        if(_animator.GetBool(_pulse) == cond)
        {
            return;
        }

        _animator.SetBool(_pulse, cond);
    }
}
