/*
 * Captures Unity log messages in debug builds, shows them in an on-screen DebugLog window and
 * writes them to a file under the persistent data path. Awake registers LogCallBackHandler and
 * builds the window. While isActive is set, each callback stores the message, Unity's stack trace,
 * a stack trace of the current call chain and the log type. WriteLog then formats these into one
 * block for both the window and the file. The file name is fixed from the time of construction, so
 * all messages in one run go to the same DevLog file.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// 例外ログ画面表示.
/// 端末で検知された例外をリスト表示し、Export を行うUI部分
/// </summary>
public class LogExceptionView  : SystemBase<LogExceptionView>
{
	/// <summary>
	/// 有効.
	/// </summary>
	public bool			isActive;

	/// <summary>
	/// ログタイプといってでも、基本的にExceptionとErrorしか出力されない
	/// </summary>
	public LogType		type;

	/// <summary>
	/// 端末画面での描画
	/// </summary>
	private DebugLog	debuglog;

	/// <summary>
	/// new filename new file
	/// </summary>
	public string newfilename;
	/// <summary>
	/// 状態.
	/// </summary>
	public string		condition = string.Empty;

	/// <summary>
	/// スタックトレース
	/// </summary>
	public string		stackTrace = string.Empty;

	/// <summary>
	/// システムの例外スタックトレース.
	/// </summary>
	public string		systemStackTrace = string.Empty;

	/// <summary>
	/// The name of the file.
	/// </summary>
	private string		filename = string.Format("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}"
		,System.DateTime.Now.Year
		,System.DateTime.Now.Month
		,System.DateTime.Now.Day
		,System.DateTime.Now.Hour
		,System.DateTime.Now.Minute
		,System.DateTime.Now.Second
	);
	
	private LogSerializerText serializer = new LogSerializerText();

	void Awake()
	{
		//開発以外なら取らない
		if(!UnityEngine.Debug.isDebugBuild) return;

		// Exceptionのコールバックを登録
		Application.RegisterLogCallback(new Application.LogCallback(LogCallBackHandler));
		// The name is four-digit year, then two-digit month, day, hour, minute and second, run
		// together.
		newfilename =filename;

		//端末表示クラスの初期化
		if(debuglog == null)
		{
			debuglog = new DebugLog();
			debuglog.InitLogWindow( "LogException", 1, 30, Screen.width - 10, false );
			debuglog.setPos(10, 0);
			debuglog.setScrollbarPos(0, 0);
			debuglog.isDisp = true;
		}		
	}
	
	// Exception Callback Handler
	private void LogCallBackHandler(string condition, string stackTrace, LogType type)
	{
		// Nothing is captured unless isActive is set, even though the callback stays registered.
		if(!isActive) return;

		// Passing true asks for file and line information in the captured frames.
		System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
		string systemStackTrace = st.ToString();
		
		SetLogData(condition , stackTrace, systemStackTrace, type);
	}
	
	// ログの設定
	private void SetLogData(string condition , string stackTrace , string systemStackTrace, LogType type)
	{
		if(!isActive) return;

		this.condition 			= condition;
		this.stackTrace			= stackTrace;
		this.systemStackTrace 	= systemStackTrace;
		this.type 				= type;
		
		//画面にログを送る
		WriteLog();
	}
	
	/// <summary>
	/// Dir.
	/// </summary>
	private string getDirectory()
	{
		//persistentDataPath
		string dir = string.Format("{0}/DevLog",Application.persistentDataPath);
		//なかったら作る
		if( !Directory.Exists(dir) ){
			Directory.CreateDirectory(dir);		
		}

		return dir;
	}


	/// <returns>The file path.</returns>
	private string getFilePath(bool write = false)
	{
		//有効ファイル数
		string[] arr = Directory.GetFiles(getDirectory());

		// Produces DevLog/<newfilename>.log under persistentDataPath; getDirectory creates the
		// folder first if it is missing.
		return string.Format("{0}/{1}.log",getDirectory(),newfilename);
	}

	private string[] getFilePathList(){

		return Directory.GetFiles(getDirectory());
	}
	
	private void WriteLog(){
			
		string format =
	@"[condition]
{0}

[stackTrace]
{1}

[systemStackTrace]
{2}

[type]
{3}";

		//画面に表示したり、ログファイルに出力したり
		var msg = string.Format(format, condition, stackTrace, systemStackTrace, type.ToString());
		//コンソールに送る
		if(debuglog != null){
			debuglog.PushLog(msg,false);
		}
		System.Console.WriteLine("********************************************* {0}", getFilePath());
		//ファイルに送る
		serializer.createSaveData(getFilePath(),msg);
	}

	/// <summary>
	/// Raises the GU event.
	/// </summary>
	void OnGUI(){
		// Draws the window only while active and only after Awake has built it in a debug build.
		if(!isActive || debuglog == null) return;

		debuglog.GuiLogWindow();
	}
}
