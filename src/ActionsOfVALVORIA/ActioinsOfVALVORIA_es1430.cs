/*
 * A loader action that, once its object is built, gives every UILabel under it the loader's
 * default font when none is set, inactive labels included. It then defers to the base PostAction.
 */
using UnityEngine;
using static ChrDefine;

namespace ActionsOfVALVORIA
{
	public class ActioinsOfVALVORIA_es1430 : ActionsOfVALVORIADefault
	{
		public ActioinsOfVALVORIA_es1430()
			:base()
		{
		}
		public override void PreAction()
		{
			base.PreAction();
		}
		public override void PostAction()
		{
			UriElement element = VALVORIA.element;
			GameObject newpref = VALVORIA.newpref;
			
			if (newpref.transform.GetComponentsInChildren<UILabel>(true).Length > 0) {
				foreach(UILabel l in newpref.transform.GetComponentsInChildren<UILabel>(true)) {
					if(l.ambigiousFont == null) {
						l.ambigiousFont = LoaderSetting.instance.getDefaultFont;
					}
				}
			}
			
			base.PostAction();
		}

		public override void OnLoad()
		{
			base.OnLoad();
		}
	}
}
