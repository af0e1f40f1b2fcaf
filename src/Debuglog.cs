/*
 * Wraps UnityEngine.Debug in a static Debug class: asserts, regular logs, breaks and line drawing
 * act only in debug builds, while warnings, errors and exceptions always reach the console. String
 * messages also go to an optional on-screen DebugLog window that InitLogWindow creates. DebugLog
 * instances register in a shared static list sorted by Id. Through that list, logs can be routed
 * by id or title, and GuiLogWindowAll draws every window from an OnGUI pass. Each window keeps a
 * queue of alternating type/text objects capped by iNumLog, plus per-type line counters that size
 * its scroll view.
 */
using System;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// デバッグ実行かどうか
/// isDebugBuild =true : 有効
/// isDebugBuild =false : 無効
/// </summary>
public static class Debug
{
	/// <summary>
	/// The one window the static helpers feed; null until InitLogWindow, and every Push and set
	/// helper below silently returns while it is null.
	/// </summary>
	private static DebugLog mDebuglog;
	public static bool isDebugBuild
	{
		get{ return UnityEngine.Debug.isDebugBuild; }
	}
	/// <summary>
	/// Only debug builds check the condition and throw a plain System.Exception; release builds
	/// ignore it, though the caller still evaluates the argument.
	/// </summary>
	public static void	Assert( bool f )
	{
		if ( isDebugBuild ) {
			if ( !f ) {
				System.Exception e = new System.Exception();
				throw e;
			}
		}
	}
	public static void	Assert( bool f, string s )
	{
		if ( isDebugBuild ) {
			if ( !f ) {
				System.Exception e = new System.Exception( s );
				throw e;
			}
		}
	}


// デバッグログ出力 (String)
	public static void	Log( object arg )
	{
		if ( isDebugBuild ) {
			UnityEngine.Debug.Log( arg );
		}
	}
	public static void	Log( string arg )
	{
		if ( isDebugBuild ) {
			UnityEngine.Debug.Log( arg );
			PushLog( arg );
		}
	}
// デバッグログ出力 (Format)
	public static void Log( string format, params object[] arg )
	{
		if ( isDebugBuild ) {
			string msg = string.Format(format, arg );
			UnityEngine.Debug.Log( msg );
			PushLog( msg );
		}
	}



// ワーニング出力
	public static void	LogWarning( object arg )
	{
		UnityEngine.Debug.LogWarning( arg );
	}
	public static void	LogWarning( string arg )
	{
		UnityEngine.Debug.LogWarning( arg );
		PushWrnLog( arg );
	}
	public static void  LogWarning( string format, params object[] arg )
	{
		string msg = string.Format(format, arg );
		UnityEngine.Debug.LogWarning( msg );
		PushWrnLog( msg );
	}

// エラー出力
	public static void LogError( object arg )
	{
		UnityEngine.Debug.LogError( arg );
	}
	public static void LogError( string arg )
	{
		UnityEngine.Debug.LogError( arg );
		PushErrLog( arg );
	}
	public static void LogError( string format, params object[] arg )
	{
		string msg = string.Format(format, arg );
		UnityEngine.Debug.LogError( msg );
		PushErrLog( msg );
	}
// 例外出力
	public static void LogException( Exception exception )
	{
		UnityEngine.Debug.LogException( exception );
	}
	public static void LogException( Exception exception, UnityEngine.Object context )
	{
		UnityEngine.Debug.LogException( exception, context );
	}

// ブレイク
	public static void	Break()
	{
		if ( isDebugBuild ) {
			UnityEngine.Debug.LogError( "Break" );	// エディター拡張でのブレイク位置の追跡
			UnityEngine.Debug.Break();		// 実行の一時停止
		}
	}

	/// <summary>
	/// 線の描画 : デフォルトで再生中のみ表示
	/// </summary>
	/// <param name="start">Start.</param>
	/// <param name="end">End.</param>
	/// <param name="color">Color.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="depthTest">If set to <c>true</c> depth test.</param>
	public static void DrawLine (Vector3 start, Vector3 end, Color color, float duration = 0.0f, bool depthTest = true)
	{
		if ( isDebugBuild ) {
			UnityEngine.Debug.DrawLine( start, end, color, duration, depthTest );
		}
	}

	/// <summary>
	/// 線の描画：表示時間が指定できます
	/// </summary>
	/// <param name="start">Start.</param>
	/// <param name="dir">Dir.</param>
	/// <param name="color">Color.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="depthTest">If set to <c>true</c> depth test.</param>
	public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0.0f, bool depthTest = true)
	{
		if ( isDebugBuild ) {
			UnityEngine.Debug.DrawRay (start, dir, color, duration, depthTest );
		}
	}
// 円の描画
	public static void	DrawCurcle( Vector3 Center, float Radus, Color color, float duration = 0.0f, bool depthTest = true )
	{
		if ( isDebugBuild ) {
			// One step is 360°/36 = 10°, in radians.
			float s	= Mathf.Deg2Rad * 360.0f / 36;
			float old = 0;
			// Draws 35 chords in the XZ plane at fixed Y; step i joins angle 10(i+1)° to 10i°,
			// covering 0° to 350°. Sin feeds x and cos feeds z, so angle 0 sits at +z from the
			// centre.
			for ( int i = 0; i < 35; i++ ) {
				float current = s * (i+1);
				Vector3 v1 = Center;
				Vector3 v2 = Center;
				v1.x += Mathf.Sin( current ) * Radus;
				v1.z += Mathf.Cos( current ) * Radus;
				v2.x += Mathf.Sin( old ) * Radus;
				v2.z += Mathf.Cos( old ) * Radus;
				old = current;

				DrawLine( v1, v2, color, duration, depthTest );
			}
		}
	}

// デバッグスクリーン
	public static void	InitLogWindow( int num, bool bottom = false )
	{
		// Only the first call creates the window: id 0, title "Debuglog", 5 rows, full screen
		// width; later calls change nothing.
		if ( mDebuglog == null ) {
			mDebuglog = DebugLog.Construct();
			mDebuglog.InitDebuglogWindow( num, 5, Screen.width );
			if ( bottom ) {
				setPosBottom();
			}
		}
	}
	public static void setPosBottom()
	{
		if ( mDebuglog == null )
			return;
					
		// Uses the current height from calcWindow, so the window's bottom edge meets the screen's
		// bottom edge.
		mDebuglog.setPos( 0.0f, Screen.height - mDebuglog.getWinRectHeight() );
	}

	public static void	setDisp( bool enable )
	{
		if ( mDebuglog == null )
			return;
		mDebuglog.isDisp = enable;
	}
	public static void  setDispWrn( bool enable )
	{
		if ( mDebuglog == null )
			return;
		mDebuglog.isWrn = enable;
	}
	public static void  setDispErr( bool enable )
	{
		if ( mDebuglog == null )
			return;
		mDebuglog.isErr = enable;
	}

	public static void	PushLog( string str )
	{
		if ( mDebuglog == null )
			return;
	
		mDebuglog.PushLog( str );
	}
	public static void	PushWrnLog( string str )
	{
		if ( mDebuglog == null )
			return;
	
		mDebuglog.PushWrnLog( str );
	}
	public static void  PushErrLog( string str )
	{
		if ( mDebuglog == null )
			return;

		mDebuglog.PushErrLog( str );
	}



/// <summary>
/// 左shiftを押しながら、1を押すとフィーバーゲージが200上がる
/// 左shiftを押しながら、2を押すと1上がる
/// 左shiftを押しながら、3を押すと 1減る
/// </summary>
	public static void EftDebug()
	{
		// Not gated by isDebugBuild. Left shift must be held; GetKeyDown fires once per press, and
		// several digits pressed in the same frame all apply.
		if(!Input.GetKey(KeyCode.LeftShift))
			return;
		if(Input.GetKeyDown(KeyCode.Alpha1))
		{
			SystemBase<BattleSystem>.Instance.mFeverPoint +=200;
		}
		if(Input.GetKeyDown(KeyCode.Alpha2))
		{
			SystemBase<BattleSystem>.Instance.mFeverPoint +=1;
		}
		if(Input.GetKeyDown(KeyCode.Alpha3))
		{
			SystemBase<BattleSystem>.Instance.mFeverPoint -=1;
		}
	}
}

	/// <summary>
	/// A draggable, minimisable IMGUI log window. It only works after InitLogWindow or
	/// InitLogWindowId has run in a debug build, and only when drawn from OnGUI.
	/// </summary>
	public class DebugLog
	{
		/// <summary>
		/// -1 means not initialised; the Init methods assign Id only while it is still negative, so
		/// it never changes afterwards.
		/// </summary>
		private int Id = -1;
		/// <summary>
		/// Added to Id to form the GUI.Window id, keeping window ids apart from other small ids.
		/// </summary>
		static int _idBase = 0x1000;
		/// <summary>
		/// Next automatic id; starts at 1, while InitDebuglogWindow uses 0.
		/// </summary>
		static int _id = 1;

		private static List<DebugLog> _list;
	
		private bool	isConstruct;			// コンストラクト済み

		private bool	isList;				// リストに登録済み
		private bool 	isValid;				// 有効性チェック済み
		private Rect	winRect = new Rect(0,0,100,100);		// ウィンドウサイズ
	
		/// <summary>
		/// Holds pairs: an int type (0 normal, 1 warning, 2 error) followed by its string, so Count
		/// is twice the number of entries.
		/// </summary>
		private Queue	logQueue;
		/// <summary>
		/// Maximum number of entries kept; 0 makes both pushing and rendering do nothing.
		/// </summary>
		private int 	iNumLog;				// 表示行数
	
		/// <summary>
		/// These counters count text lines (split on newlines), not entries, because the scroll
		/// height is measured in lines.
		/// </summary>
		private int		iLogNor;				// 通常の行数
		private int		iLogWrn;				// 警告行数
		private int		iLogErr;				// エラー行数
		private bool	isDispTmp;				// [debug]一時保存用ワーク

		private float	vTitleH=16;				// タイトルバー(高さ)
		private float	vWindowH=8;				// スクロールバーの隙間(高さ)
		private float	maxLength;
		private float	vTextW=10;				// テキストマージン (幅)
		private float	vTextHOrg=21;
		private float	vTextH=16;				// テキスト行 (高さ)
		private float	vScrWH=16;				// スクロールバー幅(高さ)
	
		private Vector2	scrollPosition = Vector2.zero;
		private bool	lockPos = true;
		private bool	horScrollbar;

		private bool	toggleNor = true;		// トグルサイン(１行ログ最小化)
		private bool	toggleMin;				// トグルサイン(最小化)
		private bool	tooltip;				// ツールチップ(最小化)
	
		public 	string vTitle;					// タイトル
		public  float  vWidth;					// 表示幅
		public  int    vRowMax;					// 表示行数

		public	bool	isDisp;					// 表示判定
		public	bool	isWrn = true;			// 警告表示
		public	bool	isErr = true;			// エラー表示
	
		/// <summary>
		/// Minimum window width, and the width of a minimised window.
		/// </summary>
		public static float	vWindowW = 76;

		/// <summary>
		/// Registers only instances made by Construct, then re-sorts by ascending Id so GetIndex
		/// and drawing follow Id order.
		/// </summary>
		static void	Add( DebugLog val )
		{
			if ( val.isConstruct ) {
			
				if ( _list != null ) {
					lock ( _list ) {
						_list.Add( val );
						val.isList	= true;
					
						_list.Sort (
							delegate(DebugLog a, DebugLog b)
							{ 
								return a.Id - b.Id;
							});
					}
				}
			}
		}
	
		/// <summary>
		/// The instance is not in the list yet; it joins only when an Init method runs in a debug
		/// build.
		/// </summary>
		public static DebugLog Construct()
		{
			if ( _list == null ) {
				_list = new List<DebugLog>();
			}
			return new DebugLog() { isConstruct = true };
		}
	
		public static void Remove( DebugLog val )
		{
			if ( val.isList ) {
				if ( _list != null ) {
					lock ( _list ) {
						_list.Remove( val );
						val.isList	= false;
					}
				}
			}
		}
	
		// リストから削除
		public static void Remove( int id )
		{
			if ( _list != null ) {
				lock ( _list ) {
					foreach( DebugLog val in _list  ) {
						if ( val.getId() == id ) {
							Remove( val );
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Only the first window whose title matches is removed.
		/// </summary>
		public static void Remove( string title )
		{
			if ( _list != null ) {
				lock ( _list ) {
					foreach( DebugLog val in _list  ) {
						if ( val.vTitle.CompareTo( title ) == 0 ) {
							Remove( val );
							break;
						}
					}
				}
			}
		}
		// リストのカウント
		public static int Count()
		{
			if ( _list == null )
				return 0;
			return _list.Count;
		}
	
		public static void	SetDispInspector( int id, bool disp, bool wrn, bool err )
		{
			if ( _list != null ) {
				lock ( _list ) {
					foreach( DebugLog val in _list  ) {
						if ( val.getId() == id ) {
							val.isDisp	= disp;
							val.isWrn	= wrn;
							val.isErr	= err;
							break;
						}
					}
				}
			}
		}
		public static void	SetWidthRowInspector( int id, float width, int row )
		{
			if ( _list != null ) {
				lock ( _list ) {
					foreach( DebugLog val in _list ) {
						if ( val.getId() == id ) {
							val.vWidth	= width;
							val.vRowMax	= row;
							break;
						}
					}
				}
			}
		}
	
		/// <summary>
		/// With false, each window saves its isDisp and is hidden; with true, each window gets its
		/// saved value back.
		/// </summary>
		public static void	SetWindowAllDispTmpEnable( bool enable )
		{
			if ( _list != null ) {
				lock ( _list ) {
					foreach( DebugLog val in _list ) {
						val.setDispTmp( enable );
					}
				}
			}
		}

		public static void SwitchWindowAllDispEnable()
		{
			if (_list != null) {
				lock (_list) {
					foreach (DebugLog val in _list) {
						if (val.isDisp) {
							val.isDisp = false;
						} else {
							val.isDisp = true;
						}
					}
				}
			}
		}
	
		/// <summary>
		/// Position in the Id-sorted list; returns null when idx is negative or past the end.
		/// </summary>
		public static DebugLog GetIndex( int idx )
		{
			if ( _list != null ) {
				int	cnt = 0;
				lock ( _list ) {
					foreach( DebugLog val in _list ) {
						if ( cnt == idx )
							return val;
						cnt ++;
					}
				}
			}
			return null;
		}

// [off screen] Logを有効にすると携帯が昇天する状態になります
// プッシュ
		public static void IdPushLog( int id , string str, bool console = false)
		{
			if ( _list != null ) {
				lock ( _list ) {
					foreach( DebugLog val in _list ) {
						if ( val.getId() == id ) {
							val.PushLog( str, console );
							break;
						}
					}
				}
			}
		}
		public static void IdPushWrnLog( int id, string str, bool console = false)
		{
			if ( _list != null ) {
				lock ( _list ) {
					foreach( DebugLog val in _list ) {
						if ( val.getId() == id ) {
							val.PushWrnLog( str, console );
							break;
						}
					}
				}
			}
		}
		public static void IdPushErrLog( int id, string str, bool console = false)
		{
			if ( _list != null ) {
				lock ( _list ) {
					foreach( DebugLog val in _list ) {
						if ( val.getId() == id ) {
							val.PushErrLog( str, console );
							break;
						}
					}
				}
			}
		}
	
		public static void TitlePushLog( string title , string str, bool console = false)
		{
			if ( _list != null ) {
				lock ( _list ) {
					foreach( DebugLog val in _list ) {
						if ( val.vTitle.CompareTo( title ) == 0 ) {
							val.PushLog( str, console );
							break;
						}
					}
				}
			}
		}
		public static void TitlePushWrnLog( string title, string str, bool console = false)
		{
			if ( _list != null ) {
				lock ( _list ) {
					foreach( DebugLog val in _list ) {
						if ( val.vTitle.CompareTo( title ) == 0 ) {
							val.PushWrnLog( str, console );
							break;
						}
					}
				}
			}
		}
		public static void TitlePushErrLog( string title, string str, bool console = false)
		{
			if ( _list != null ) {
				lock ( _list ) {
					foreach( DebugLog val in _list ) {
						if ( val.vTitle.CompareTo( title ) == 0 ) {
							val.PushErrLog( str, console );
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// GUI.Window is an IMGUI call, so this must run inside OnGUI.
		/// </summary>
		public static void	GuiLogWindowAll()
		{
			if ( _list != null ) {
				lock ( _list ) {
					foreach( DebugLog val in _list  ) {
						val.GuiLogWindow();
					}
				}
			}
		}
	
		/// <summary>
		/// Unregisters the instance from the shared list if it is still listed.
		/// </summary>
		~DebugLog()
		{
			Remove( this );
		}
	
		/// <summary>
		/// バリデーションをチェックします
		/// </summary>
		void setValid()
		{
			isValid = false;

			if ( Debug.isDebugBuild ) {
				isValid = true;
			}

		}
	
		/// <summary>
		/// ウインドウのログ設定
		/// </summary>
		/// <param name="title">Title.</param>
		/// <param name="num">Number.</param>
		/// <param name="row">Row.</param>
		/// <param name="width">Width.</param>
		/// <param name="min">If set to <c>true</c> minimum.</param>
		void	setLogWindow( string title, int num, int row, int width, bool min )
		{
			vTitle 	= title;
			iNumLog = num;
			
			iLogNor	= 0;
			iLogWrn	= 0;
			iLogErr	= 0;

			toggleMin	= min;
			if ( toggleMin ) {
				isDisp = true;
			}

			if ( width < (int)vWindowW ) {
				width = (int)vWindowW;
			}
			vWidth	= (float)width;
			if ( row < 1 ) {
				row = 1;
			}
			vRowMax	= row;

			int x10	= 10;
			int x10b = Id / x10;
			int x10c = Id % x10;

			// Staggers windows by Id: Id 23 gives tens 2 and ones 3, so x = 16·5 = 80 and y = 16·3
			// = 48.
			winRect.x	= vScrWH * ( x10c + x10b);
			winRect.y	= vScrWH * x10c;
			lockPos		= true;

			calcWindow();
		
			updateDispTmp();
		}
	
		// ------------------------------------------
		void	PushLogBase(string str, int clr, bool console = false)
		{
			if ( !isValid )
				return;

			if ( iNumLog == 0 )
				return;
		
			lock ( logQueue ) {
				if ( logQueue.Count >= iNumLog*2 ) {
					IEnumerator c = logQueue.GetEnumerator();
					c.MoveNext();
					int type = (int)c.Current;
					c.MoveNext();
					string str2 = (string)c.Current;
					// "\n"[0] is the newline char; "a\nb" counts as 2 lines.
					string[] strs2	= str2.Split("\n"[0]);
					switch( type ) {
					case 1:
						iLogWrn	-= strs2.Length;
						break;
					case 2:
						iLogErr	-= strs2.Length;
						break;
					default:
						iLogNor	-= strs2.Length;
						break;
					}
					logQueue.Dequeue(); logQueue.Dequeue();
				}
				// [off screen] Stringクラスの分割 (改行する)
				string[] strs	= str.Split("\n"[0]);
				switch( clr ) {
				case 1:
					iLogWrn	+= strs.Length;
					break;
				case 2:
					iLogErr	+= strs.Length;
					break;
				default:
					iLogNor	+= strs.Length;
					break;
				}
				logQueue.Enqueue( clr );
				logQueue.Enqueue( str );
				// The console echo goes through the static Debug wrappers, which also push to the
				// static window.
				if ( console ) {
					switch ( clr ) {
					case 1:
						Debug.LogWarning( str );
						break;
					case 2:
						Debug.LogError( str );
						break;
					default:
						Debug.Log( str );
						break;
					}
				}
			}
		}
		// ------------------------------------------
// 最小化/最大化の更新
		void	calcWindow()
		{
			// Minimised: 76 × 24 (title 16 + gap 8). Otherwise 5 rows gives a height of 4·16 + 21
			// + 16 + 8 = 109.
			if ( toggleMin ) {
				winRect.width	= vWindowW;
				winRect.height	= vTitleH + vWindowH;
			} else {
				winRect.width	= vWidth;
				winRect.height	= (vRowMax-1) * vTextH + vTextHOrg + vTitleH + vWindowH;
			}
		}
	
		// ------------------------------------------
		void RenderLog( Rect rect, int top = 0 )
		{
			if ( iNumLog == 0 )
				return;
			// Count is read outside the lock, so an empty queue returns before locking.
			if ( logQueue.Count == 0 )
				return;
			lock ( logQueue ) {
				Rect crect = rect;
				IEnumerator c = logQueue.GetEnumerator();
				maxLength = 0;
				int cnt = 0;
				while( c.MoveNext() ) {
					bool flg = false;
					int type = (int)c.Current;
					switch( type ) {
					case 1:
						if ( isWrn ) {
							GUI.color = Color.yellow;
							flg		  = true;
						}
						break;
					case 2:
						if ( isErr ) {
							GUI.color = Color.red;
							flg		  = true;
						}
						break;
					default:
						if ( toggleNor ) {
							GUI.color = Color.white;
							flg		  = true;
						}
						break;
					}
				
					c.MoveNext();
					string val = (string)c.Current;
					if ( flg && cnt >= top ) {
						string[] matches	= val.Split("\n"[0]);
						foreach( string match in matches ) {
							GUIStyle labelStyle = new GUIStyle();
							Vector2 wRect = labelStyle.CalcSize( new GUIContent(match) );
							wRect.x	+= vTextW;
							if ( maxLength < wRect.x ) {
								maxLength	= wRect.x;
							}
						
							// クリップ
							bool ext = true;
							// Lines above the scroll offset, or below the visible band of vRowMax
							// lines, are not drawn.
							if ( scrollPosition.y > (crect.y + vTextH) ) {
								ext = false;
							} else if ( ( scrollPosition.y + vTextH * vRowMax) < crect.y ) {
								ext = false;
							}
						
							if ( ext ) {
								crect.width		= wRect.x;
								crect.height	= wRect.y * 2;
								GUI.Label( crect, match );
							}
							crect.y	+= vTextH;
						}
					}
					cnt ++;
					GUI.color = Color.white;
				}
			}
		}
	
		/// <summary>
		/// Window callback passed to GUI.Window. The corner toggle minimises the window and resizes
		/// it when that state changes. The rest sizes the scroll view from the visible line counts
		/// and draws the log inside it.
		/// </summary>
		void DrawWindow( int id )
		{
			bool mem = toggleMin;
			toggleMin = GUI.Toggle( new Rect(winRect.width-vScrWH,0, 16, 16 ), toggleMin, new GUIContent( string.Empty, "Minimize" ) );
			if ( mem != toggleMin ) {
				calcWindow();
			}

			float top = 10;
			if ( toggleMin ) {
				GUI.Label( new Rect(top, 0, winRect.width-top*2 , vTextHOrg ), vTitle );
			} else {
			// ログの数を求める
				int cnt = 0;
				if ( toggleNor ) {
					cnt += iLogNor;
				}
				if ( isWrn ) {
					cnt += iLogWrn;
				}
				if ( isErr ) {
					cnt += iLogErr;
				}

				float width		= winRect.width-(top+1);
				float wWidth	= maxLength;
				float height	= winRect.height-(vTitleH+vWindowH);
				// Content height; sWidth below is really the largest vertical scroll. With 10
				// lines and 5 rows, height is 109 - 24 = 85, wHeight is 160 + 21 - 16 = 165, and
				// sWidth is 80.
				float wHeight	= cnt * vTextH + vTextHOrg - vTitleH;
				float sWidth	= wHeight - height;
				bool  memHor	= horScrollbar;
				float h		= 0;
				// A vertical scroll bar (more lines than rows) narrows the width left for text by
				// 16.
				if ( cnt > vRowMax )
					h = vScrWH;
				// A horizontal bar appears when text is wider than that space; the viewport gains
				// 8 and the scroll limit grows by the bar's 16.
				if ( wWidth > (width-h)) {
					height += vWindowH;
					sWidth	= wHeight - height+vScrWH;
					horScrollbar	= true;
				} else {
					horScrollbar	= false;
				}
				// While locked, the view follows the newest line. Scrolling up unlocks it, and
				// returning to the bottom locks it again.
				if ( lockPos ) {
					scrollPosition.y	= sWidth;
				}

				Rect rect		= new Rect(top, vTitleH, width, height );
				Rect wRect		= new Rect(0, 0, wWidth, wHeight );
				scrollPosition	= GUI.BeginScrollView ( rect, scrollPosition, wRect );
				if ( sWidth > 0 ) {
					if ( scrollPosition.y >= sWidth ) {
						lockPos = true;
					} else {
						lockPos = false;
					}
				}

				RenderLog( new Rect(0,0,0,0), 0 );
				GUI.EndScrollView();
				// The top-left toggle shows or hides normal-level lines.
				toggleNor	= GUI.Toggle( new Rect(0, 0, 16, 16 ), toggleNor, string.Empty );
				// When the horizontal bar appears or vanishes, the horizontal scroll resets and
				// the window is resized.
				if ( memHor != horScrollbar ) {
					scrollPosition.x	= 0;
					calcWindow();
				}
			}
			// Only the title-bar strip starts a drag.
			GUI.DragWindow( new Rect(0, 0, winRect.width, vTitleH ) );

			// ツールチップの表示
			if ( Event.current.type == EventType.Repaint ) {
				if ( GUI.tooltip.CompareTo( string.Empty ) != 0 ) {
					tooltip = true;
					if ( !toggleMin ) {
						GUI.Box( new Rect(winRect.width - vWindowW, vTitleH, vWindowW, vTextHOrg ), GUI.tooltip );
					}
				} else {
					tooltip = false;
				}
			}
		}

 		public void InitDebuglogWindow( int num, int row, int width )
		{
			InitLogWindowId( 0, "Debuglog", num, row, width );
		}
	
		/// <summary>
		/// ログウインドウ設定
		/// </summary>
		/// <param name="title">Title.</param>
		/// <param name="num">Number.</param>
		/// <param name="row">Row.</param>
		/// <param name="width">Width.</param>
		/// <param name="min">If set to <c>true</c> minimum.</param>
		public void InitLogWindow( string title, int num, int row, int width, bool min = false )
		{
			setValid();
			if ( isValid ) {
				if (Id < 0) {
					Id = _id++;
					
					logQueue = new System.Collections.Queue();
					Add(this);
				}

				setLogWindow(title, num, row, width, min);
			}
		}
		/// <summary>
		/// ログウインドウ設定
		/// </summary>
		/// <param name="id">Identifier.</param>
		/// <param name="title">Title.</param>
		/// <param name="num">Number.</param>
		/// <param name="row">Row.</param>
		/// <param name="width">Width.</param>
		/// <param name="min">If set to <c>true</c> minimum.</param>
		public void InitLogWindowId( int id, string title, int num, int row, int width, bool min = false )
		{
			setValid();
			if ( isValid ) {
				if ( Id < 0 ) {
					Id = id;
				
					logQueue = new System.Collections.Queue();
					Add( this );
				}
			
				setLogWindow( title, num, row, width, min );
			}
		}

		/// <summary>
		/// ログウインドウの更新関数
		/// </summary>
		public void UpdateWindow()
		{
			calcWindow();
		}
	
		/// <summary>
		/// ログウインドウ
		/// </summary>
		public void GuiLogWindow()
		{
			if ( isValid ) {
				if ( isDisp && iNumLog > 0 ) {
				
					Color saveColor = GUI.color;
					GUI.color = Color.white;
				
					if ( toggleMin ) 
					{
						winRect	= GUI.Window ( Id+_idBase, winRect, DrawWindow, string.Empty );
					
						if ( tooltip ) {
						
							GUIStyle labelStyle = new GUIStyle();
							Vector2 wRect = labelStyle.CalcSize( new GUIContent( vTitle ) );
						
							GUI.Box ( new Rect( winRect.x+winRect.width, winRect.y, wRect.x + 10 , vTitleH+vWindowH ), vTitle );
						}
					} 
					else 
					{
						winRect	= GUI.Window ( Id+_idBase, winRect, DrawWindow, vTitle );
					}
					GUI.color = saveColor;
				}
			}
		}
	
		/// <summary>
		/// 有効性のチェック
		/// </summary>
		/// <returns><c>true</c>, if valid was gotten, <c>false</c> otherwise.</returns>
		public bool getValid()
		{
			return isValid;
		}
		/// <summary>
		/// 最大ログ行数を取得
		/// </summary>
		/// <returns>The lop max.</returns>
		public int getLogMax()
		{
			return iNumLog;
		}
		/// <summary>
		/// ログリスト内のログ数を取得
		/// </summary>
		/// <returns>The loguam.</returns>
		public int getLogNum()
		{
			// Entries, not objects: the queue stores two objects per log.
			int lv = logQueue.Count/2;
			return lv;
		}
		/// <summary>
		/// ログウインドウIDを取得
		/// </summary>
		/// <returns>The index.</returns>
		public int getId()
		{
			return Id;
		}
		/// <summary>
		/// 表示判定一時保存
		/// </summary>
		public void updateDispTmp()
		{
			isDispTmp	= isDisp;
		}
		/// <summary>
		/// 表示判定一時保存の取得
		/// </summary>
		/// <returns>The disp tmp.</returns>
		public bool getDispTmp()
		{
			return isDispTmp;
		}
		/// <summary>
		/// 表示判定一時保存のセット
		/// </summary>
		/// <param name="enable">If set to <c>true</c> enable.</param>
		public void setDispTmp( bool enable )
		{
			if ( enable ) {
				isDisp	= isDispTmp;
			} else {
				updateDispTmp();
				isDisp	= false;
			}
		}

		/// <summary>
		/// ログの追加(レギュラー)
		/// </summary>
		/// <param name="str">ログ</param>
		/// <param name="console">コンソールログにも出力する</param>
		public void PushLog( string str, bool console = false)
		{
			PushLogBase( str, 0, console );
		}

		/// <summary>
		/// ログの追加(警告)
		/// </summary>
		/// <param name="str">ログ</param>
		/// <param name="console">コンソールログにも出力する</param>
		public void PushWrnLog( string str, bool console = false)
		{
			PushLogBase( str, 1, console );
		}
		/// <summary>
		/// ログの追加(エラー)
		/// </summary>
		/// <param name="str">ログ</param>
		/// <param name="console">コンソールログにも出力する</param>
		public void PushErrLog( string str, bool console = false)
		{
			PushLogBase( str, 2, console );
		}
	
		/// <summary>
		/// ログウインドウの表示位置を設定する
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		public void setPos( float x, float y )
		{
			winRect.x	= x;
			winRect.y	= y;
		}
		/// <summary>
		/// ログウィンドウのスクロールをセットする
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		public void setScrollbarPos( float x, float y )
		{
			scrollPosition.x	= x;
			scrollPosition.y	= y;
			// Unlocks auto-follow so this position sticks until the view is scrolled back to the
			// bottom.
			lockPos				= false;
		}
		/// <summary>
		/// ウインドウのサイズを取得する
		/// </summary>
		/// <returns>The window rect.</returns>
		public Rect getWinRect()
		{
			return winRect;
		}
		/// <summary>
		/// ウインドウの幅を取得する
		/// </summary>
		/// <returns>The window rect width.</returns>
		public float getWinRectWidth()
		{
			return winRect.width;
		}
		/// <summary>
		/// ウインドウの高さを取得する
		/// </summary>
		/// <returns>The window rect height.</returns>
		public float getWinRectHeight()
		{
			return winRect.height;
		}
	}
