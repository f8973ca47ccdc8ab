using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タイトルGUI制御クラス
/// </summary>
public class TitleGui{
	/// <summary>
	/// Both buttons are found by name and enabled whenever a TitleGui is built.
	/// </summary>
	private ButtonObj _btnStart;	///< ゲーム開始ボタン
	private ButtonObj _btnEnd;		///< タイトル終了ボタン
	private TextObj _txtDebugTitle;	///< デバッグ文字列

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public TitleGui(){
		// オブジェクトの取得
		_btnStart = MyCanvas.Find<ButtonObj>("ButtonStart");
		_btnStart.Enabled = true;

		_btnEnd = MyCanvas.Find<ButtonObj>("ButtonEnd");
		_btnEnd.Enabled = true;
	}
}
