/*
 * Drives a child Animator through one-hot bool parameters named after the types enum (IN, OUT,
 * VIEW, STOP), and re-applies AwakeType whenever the component starts or is re-enabled. State
 * checks build a "Layer.State" path from AnimatorLayer and the AnimatorState format and compare
 * its hash with the current state on layer 0. The callback overload of setBool activates the
 * object and sets the bool. For OUT or STOP with changeactive, it also queues a deactivation step
 * tied to the disable state.
 */
using System;
using UnityEngine;

public class ECC_Animator_Controll : ECC_Animator_ControllBase
{
  [SerializeField]
  public ECC_Animator_Controll.types AwakeType;
  public string AnimatorLayer = "Base Layer";
  /// <summary>
  /// {0} receives the states name without its "state_" prefix, so with the defaults state_loop
  /// becomes "Window@loop".
  /// </summary>
  public string AnimatorState = "Window@{0}";
  public string ParameterName = "IN";

  public bool isMecanimDisable
  {
    get
    {
      return this.isMecanim(ECC_Animator_Controll.states.state_disable);
    }
  }

  public bool isMecanimEnable
  {
    get
    {
      // Enabled means the loop state, which with the defaults is "Base Layer.Window@loop".
      return this.isMecanim(ECC_Animator_Controll.states.state_loop);
    }
  }

  public bool isMecanim(ECC_Animator_Controll.states s)
  {
    if ((UnityEngine.Object) this.anim == (UnityEngine.Object) null)
      return false;
    // Only layer 0 is read, and the full path is hashed; with the defaults, state_disable hashes
    // "Base Layer.Window@disable".
    return this.anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash(string.Format("{0}.{1}", (object) this.AnimatorLayer, (object) string.Format(this.AnimatorState, (object) this.getState(s))));
  }

  private string getState(ECC_Animator_Controll.states s)
  {
    return s.ToString().Replace("state_", string.Empty);
  }

  private void Start()
  {
    this.setBool(this.AwakeType);
  }

  private void OnEnable()
  {
    this.setBool(this.AwakeType);
  }

  public void setBool(ECC_Animator_Controll.types t)
  {
    this.setBool(t.ToString(), Enum.GetNames(typeof (ECC_Animator_Controll.types)));
  }

  public void setBool(ECC_Animator_Controll.types t, Action callback, bool changeactive = true)
  {
    // An empty action replaces null so the queued step can call the callback without a check.
    if (callback == null)
      callback = new Action(() => {});
    this.gameObject.SetActive(true);
    this.setBool(t.ToString(), Enum.GetNames(typeof (ECC_Animator_Controll.types)));
    // IN and VIEW return here, and so does any call with changeactive false; only OUT and STOP
    // with changeactive reach the queue.
    if (!changeactive || t != ECC_Animator_Controll.types.OUT && t != ECC_Animator_Controll.types.STOP)
      return;
    // The queue key joins the object name and the current frame number. The queued pair is a
    // condition reading isMecanimDisable and an action that deactivates the object and then calls
    // the callback.
    QueboxCollection.createQueboxAndAddQue(string.Format("{0}.setBool.{1}", (object) this.gameObject.name, (object) Time.frameCount), (Func<bool>) (() => this.isMecanimDisable), (Action) (() =>
    {
      this.gameObject.SetActive(false);
      callback();
    }));
  }

  [ContextMenu("1.FREE INPUT PARAMETER")]
  private void playParameterName()
  {
    // ParameterName may be any string; if it matches no enum name, every type bool is set false.
    this.setBool(this.ParameterName, Enum.GetNames(typeof (ECC_Animator_Controll.types)));
  }

  [ContextMenu("2.IN")]
  private void playIN()
  {
    this.setBool(ECC_Animator_Controll.types.IN);
  }

  [ContextMenu("3.OUT")]
  private void playOUT()
  {
    this.setBool(ECC_Animator_Controll.types.OUT);
  }

  [ContextMenu("4.VIEW")]
  private void playVIEW()
  {
    this.setBool(ECC_Animator_Controll.types.VIEW);
  }

  [ContextMenu("5.STOP")]
  private void playSTOP()
  {
    this.setBool(ECC_Animator_Controll.types.STOP);
  }

  [ContextMenu("6.CHECK STATE")]
  private void getStateInstance()
  {
    AnimatorStateInfo animatorStateInfo = this.anim.GetCurrentAnimatorStateInfo(0);
    Debug.Log("state :{0}", (object) animatorStateInfo.nameHash);
  }

  public enum states
  {
    state_in,
    state_loop,
    state_out,
    state_disable,
  }

  public enum types
  {
    IN,
    OUT,
    VIEW,
    STOP,
  }
}
