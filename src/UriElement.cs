using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;


public class IUriElement {

	//圧縮モードが有効になったのでassetbundleが別れた
	string _assetbundle;
	string _resource;
	string _resource_tryname;
	string _SendMessage_Parameter;

	/// <summary>
	/// Gets or sets the assetbundle.
	/// </summary>
	/// <value>The assetbundle.</value>
	public string assetbundle {
		get {
			return getIncludeParameter (_assetbundle);
		}
		set {
			_assetbundle = value;
		}
	}

	public string Component { get; set; }	//コンポーネント名を指定可能に

	public string name { get; set; }
	/// <summary>
	/// Gets or sets the resource.
	/// </summary>
	/// <value>The resource.</value>
	public string resource {
		get {
			return getIncludeParameter (_resource);
		}
		set {
			_resource = value;
		}
	}

	/// <summary>
	/// Attempt to use resource.
	/// 存在するとプリロードを試みます。
	/// </summary>
	/// <value>The try resource.</value>
	public string resource_tryname {
		get {
			return getIncludeParameter (_resource_tryname);
		}
		set {
			_resource_tryname = value;
		}
	}

	public bool isResources {get;set;}

	/// <summary>
	/// Ons the load.
	/// The callback message send to parent.
	/// 事前に指定しておいた通知。主には幕が切れるイベント時にUnityEvent経由で実装予定。
	/// </summary>
	/// <value>The on load.</value>
	public string OnLoad { get; set; }			/// SendMessageAction

	/// <summary>
	/// Indicates the automatic.
	/// Prefabを指定した際に、自動的にそのPrefabをInstantiateします。
	/// この機能はInstantiate = trueと同等品です
	/// </summary>
	/// <value>true: Prefabを指定した際は自動的に Instantiate を行います</value>
	/// <value>true: Indicates Prefab of automatic conversion to "Instantiate mode".</value>
	public string instantiate { get; set; }				/// SendMessageAction	: hasInstance -> 配置先
	
	/// <summary>
	/// find.
	/// </summary>
	/// <value>The find.</value>
	public string find { get; set; }
	public string include {get;set;}
	public string include_source_name {
		get {
			// include has the form "source@contentid"; without an "@" the content id getter throws
			// an index error.
			return ( !string.IsNullOrEmpty(include) ? include.Split('@')[0] : null);
		}
	}
	/// <summary>
	/// 発行 > データ識別ＩＤ
	/// </summary>
	/// <value>The include content identifier.</value>
	public string include_content_id {
		get {
			return ( !string.IsNullOrEmpty(include) ? include.Split('@')[1] : null);
		}
	}

	public string include_parameter {get;set;}
	public string[] include_parameters {
		get {
			// Values are '#'-separated and are read by getIncludeParameter by index.
			return (!string.IsNullOrEmpty(include_parameter) ? include_parameter.Split ('#') : null);
		}
	}

	public string material { get; set; }				/// AttachMaterial	対象素材を指定する場合には書く
	public string color { get; set; }					/// colorName		"ColorName:{0},{1}"というフォーマット
	public float Depth { get; set; }					
	public float CameraSize { get; set; }				/// カメラのサイズ値を加える
	public string Tag { get; set; }						/// tag
	public string SetActive { get; set; }
	public string Layer { get; set; }
	public string Animation { get; set; }				/// Animation
	public string Animator { get; set; }				/// Animator
	/// <summary>
	/// Gets or sets the position.
	/// Sets where to move the object to be attached to its parent.
	/// 親にアタッチするオブジェクトをどこに寄せるのか
	/// </summary>
	/// <value>The position.</value>
	public Vector3 position { get; set; }

	/// <summary>
	/// Gets or sets the scale.
	///	Scale  .
	/// ゼロを与えると、もとの拡大率が変わります。
	/// </summary>
	/// <value>The scale.</value>
	public Vector3 scale { get; set; }

	/// <summary>
	/// Gets or sets the rotation.
	/// Sets the angle.
	/// アサインしたgameObjectの回転
	/// </summary>
	/// <value>The rotation.</value>
	public Vector3 rotation { get; set; }
	/// <summary>
	/// Gets or sets the alpha.
	/// アサインしたgameObjectのブレンド
	/// スプライトアニメーションかつcolorに対応。
	/// </summary>
	/// <value>The alpha.</value>
	public float alpha { get; set; }
	
	/// <summary>
	/// カットインＩＤ
	/// </summary>
	public string CutinID { get; set; }
	public string AudioSource { get; set; }
	public string AudioSource_loop { get; set; }
	public string AudioSource_channel { get; set; }
	
	public string SendMessage { get; set; }
	public string SendMessageUpwards { get; set; }
	public string BroadcastMessage { get; set; }
	public string SendMessage_Parameter { get{ return getIncludeParameter(_SendMessage_Parameter); } set {_SendMessage_Parameter = value;} }
	public string SendMessage_Options { get; set; }
	public string SendMessage_Target { get; set;} 
	public int SendMessage_Target_Parent { get; set;} 

	public bool Destroy { get; set;} 

	/// <summary>
	/// Indicates the Sequence stage name.
	/// シーケンス:中身書き換え及びステージ移動は シーケンス:外の木 本体宛へメッセージ送信。
	/// </summary>
	/// <value>The Sequence stage name.</value>
	public string stageName {get;set;}


	/// SimpleCharacterの位置調整機能
	public Vector3 interval { get; set;}
	[ToolData(false,false,"")]
	public XmlElement childcontent {get;set;}

	
	protected string getIncludeParameter( string invalue )
	{
		string match = "#include_parameter#";
		// "#include_parameter#2" gives include_parameters[2], trimmed. A bad number reads as index
		// 0, and an index out of range gives null.
		if ( !string.IsNullOrEmpty( invalue ) && invalue.StartsWith( match )){
			
			int index = 0;
			int.TryParse( invalue.Replace(match , string.Empty ).Trim() , out index );
			return ( include_parameters != null && include_parameters.Length > index ? include_parameters[ index ].Trim () : null );
		}
		return invalue;
	}

	/// <summary>
	/// Defaults keep unspecified elements at normal size and fully opaque.
	/// </summary>
	public IUriElement (){
		scale = Vector3.one;
		alpha = 1.0f;
	}
}

public class UriElementBase : IUriElement {

	//Handlerのタイプを指示する プロパティポッドパターンで生み出されたcategoryに近い機能が付属
	public string next_state { get; set;}
	public string additive_state { get; set;}
	public string additive_sequence { get; set;}
	public string decorat { get; set;} 
	public int Debug { get; set; }

	/// <summary>
	/// MmiUtils / MyUtilsの機能を連動してNGUIを煽り呼び出す機能
	/// UISprite	名称はUISprite_Nameという名前を使うのが一般的
	/// UIWidget	名称はUIWidget_Depthという名前を使うのが一般的
	/// ＵＩＬａｂｅｌは　ＵＩＬａｂｅｌ＿ｆｏｎｔNameどうぞ
	/// </summary>
	/// <value>The user interface sprite color.</value>
	public string UISprite_Color { get; set; }
	public string UISprite_Name { get; set; }
	public string UIWidget_Depth { get; set; }
	public string UIWidget_Pivot { get; set; }
	public string UIWidget_Dimentions { get; set; }
	public string UILabel { get; set; }		//contentをここに記せばそれが採用されます
	public string UILabel_fontSize { get; set; }
	public string UIAnchor { get; set; }			//UIAnchor制御

	/// <summary>
	/// ScreenObjectEvent クラスとして
	/// APEvent={クラスノードのURI仮定でのInclude指定}
	/// ><を使うことで複数のＡＰＥＶＥＮＴを成功時に呼ぶことが可能。onlyIf属性をすべてのＮＯＤＥに与えれば、成否のジャッジを上書き実装することも可能
	/// </summary>
	/// <value>The APEvent.</value>
	public string APEvent { get; set; }

	/// <summary>
	/// UIButton,UIImageButtonのめっせせんだー
	/// </summary>
	/// <value>The user interface button message.</value>
	public string UIButtonMessage { get; set; }		//UIButtonMessage={0}>{1}:{2} {0}には自オブジェクトのPATH、{2}個目は引数防止
	public string UIButtonMessage_Trigger { get; set; }//UIButtonMessage_Trigger	onclick	ドラッグを含むクリックイベント(ドラッグ時のトリガーは無効になります)
	public string UIButtonMessage_OpenURL { get; set; }//onclick時に指定URLを開く



	/// <summary>
	/// テキストボックスの期唯一時のみの
	/// UIInput＿methodNameは　UIInput＿methodName＿methodNameどうぞ
	/// </summary>
	/// <value>The user interface input method name.</value>
	public string UIInput_methodName { get; set; }
	public string UIPopupList_methodName { get; set; }

	//UIAnchor
	public string UIAnchor_PanelContainer { get; set; }
	public Vector3 UIAnchor_relativeOffset { get; set; }
	public Vector3 UIAnchorOffset { get; set; }
	public string UIAnchor_RunOnlyOnce { get; set; }
	public string UIAnchor_uiCamera { get; set; }

	//UIImageButton有効化
	public string UIImageButton_isEnabled { get; set; }
	public string UIButton_isEnabled { get; set; }

	//UIGrid	
	/// <summary>
	/// 指定したGridの中に指定したPrefab（複数可）をAttachする
	/// </summary>
	public string UIGrid_Arrangement { get; set; }
	public string UIGrid_Cell { get; set; }

	//UIBoxCollider
	/// <summary>
	///  UIBoxCollider
	/// </summary>
	public string UIBoxCollider { get; set; }

	/// <summary>
	/// UIPanel
	/// </summary>
	public string UILocalize { get; set; }
	public string UIPanel_widgetsAreStatic { get; set; }

	//UIPlaySound
	public string UIPlaySound { get; set; }
	public string UIPlaySound_assetbundle { get; set; }
	public string VALVORIAStopNowLoadingKey { get; set; }

	/// <summary>
	/// 第一回目にBGM指示が来たら遅れてBGMの貧困ロードを開始しないをする。
	/// 2回目以降は通常のロード即再生ルールにのります。
	/// </summary>
	/// <value>The BG.</value>
	public string ReqBGM { get; set; }
	public string ReqSE { get; set; }
	public string ReqSELoop { get; set; }
	public string ReqVoice { get; set; }
	public string ReqBGM_Intro { get; set; }
	public bool	  ReqBGM_isLoop = true;
	public string StopAudio { get; set; }

	public string balloon { get; set; } /// 簡易的に吹き出しを表示する機能
	
	public UriElement Clone(){
		// A shallow copy: childcontent and the other references stay shared with the source.
		return (UriElement) base.MemberwiseClone ();	//これクローン
	}
}

/// <summary>
/// Uri elements.
/// use TXTGUI !
/// </summary>
public class UriElements : IEnumerable ,IEnumerable<UriElements>{
	const string resource_label = "resource";
	public Dictionary<int , UriElement > values = new Dictionary<int,UriElement> ();
	int itemindex = 0;

	IEnumerator IEnumerable.GetEnumerator ()
	{
		// Both enumerators throw, so foreach over UriElements fails; use values or getElement.
		throw new NotSupportedException ();
	}
	
	public UriElement getElement( int i ){
		return values[i];
	}
	
	public void Add ( XmlElement p){
		UriElement _q = new UriElement ();
		_q.name = p.GetAttribute ( resource_label );
		MyXmls.setXmlElementAll<UriElement> (ref _q , p );

		//interval属性が存在する場合は、アタッチするPositionに上乗せがあり、且つオブジェクトは一つではないローディングならinterval値を加えた座標移動量とする
		if (_q.interval != Vector3.zero && itemindex > 0) {
			_q.position += _q.interval * itemindex;
		}

		// The key equals the insertion count, so keys stay contiguous from 0.
		values.Add ( values.Count , _q );
		itemindex ++;
		_q.childcontent = MyXmls.XmlElement (p, LoaderSetting.XmlKeys.content.ToString ());
	}

	#region IEnumerable implementation

	public IEnumerator<UriElements> GetEnumerator ()
	{
		throw new NotSupportedException ();
	}

	#endregion


}
