/*
 * Inspector context-menu tester for a child Animator. It sets one bool true and the others false,
 * using this class's own types enum names, and logs either the name that was set or the current
 * layer-0 state hash. The Animator is looked up again on each use.
 */
using System;
using UnityEngine;

public class ECC_Animator_Debug : MonoBehaviour
{
  public string ParameterName = "IN";

  public void setBool(string name)
  {
    foreach (string str in Enum.GetNames(typeof (ECC_Animator_Debug.types)))
    {
      // The log runs only for the matching name, so an unknown name clears all four bools without
      // any message.
      this.anim.SetBool(str, name == str);
      if (name == str)
        Debug.Log("SET ...{0}", (object) name);
    }
  }

  private Animator anim
  {
    get
    {
      return this.gameObject.GetComponentInChildren<Animator>();
    }
  }

  [ContextMenu("1.FREE INPUT PARAMETER")]
  private void playParameterName()
  {
    this.setBool(this.ParameterName);
  }

  [ContextMenu("2.IN")]
  private void playIN()
  {
    this.setBool("IN");
  }

  [ContextMenu("3.OUT")]
  private void playOUT()
  {
    this.setBool("OUT");
  }

  [ContextMenu("4.VIEW")]
  private void playVIEW()
  {
    this.setBool("VIEW");
  }

  [ContextMenu("5.STOP")]
  private void playSTOP()
  {
    this.setBool("STOP");
  }

  [ContextMenu("6.CHECK STATE")]
  private void getStateInstance()
  {
    AnimatorStateInfo animatorStateInfo = this.anim.GetCurrentAnimatorStateInfo(0);
    Debug.Log("state :{0}", (object) animatorStateInfo.nameHash);
  }

  public enum types
  {
    IN,
    OUT,
    VIEW,
    STOP,
  }
}
