using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using PaintCraft.Controllers;

using PaintCraft.Tools;

public class s03_controller : MonoBehaviour
{

	//カメラ
	public UnityEngine.Camera cam;

	//キャンバス
	public UnityEngine.Canvas cnv;

	//スクリプト：キャンバスコントローラ
	public CanvasController pcCCCtrl;

	//スクリプト：スクリーンカメラコントローラ
	public ScreenCameraController pcSCCtrl;

	//パネル：ボディ
	public RectTransform panelBody;

	//パネル：広告
	public RectTransform panelAd;

	//パネル：道具１
	public RectTransform panelTools1;

	//パネル：描画エリア
	public RectTransform panelDrawArea;

	//パネル：道具２
	public RectTransform panelTools2;

	//パネル：ボタン（決定、戻る）
	public RectTransform panelButtons;

	//スクリプト：ペンセレクト
	public changeBrush[] csPenTools;
	private static int _ColorPickerImgSizeX = 460;
	private static int _ColorPickerImgSizeY = 460;

	//画像：マーク
	public Image imgMark;

	//スクリプト：戻るボタン
	public imgBtnCtrl csUndo;

	//画像：ペンサイズ
	public Image imgPenSize;

	//スプライト：ペンサイズ
	public Sprite[] spPenSize;

	//ボタン：拡大
	public GameObject btnZoomPlus;

	//ボタン：縮小
	public GameObject btnZoomMinus;

	//ボタン：拡大終了
	public GameObject btnZoomEnd;

	//色（ランダム）
	public Image[] randomColor;

	//ウィンドウ：移行メニュー１
	public GameObject winMenu1;

	//ウィンドウ：移行メニュー２
	public GameObject winMenu2;

	//ウィンドウ：移行メニュー３
	public GameObject winMenu3;

	//ウィンドウ：移行メニュー４
	public GameObject winMenu4;

	//ウィンドウ：カラーピッカー
	public GameObject winColorPicker;

	//ウィンドウ：コンプリートマスク
	public GameObject winCompleteMask;

	//画像：カラーピッカー上段
	public Image imgColPickerUpper;

	//画像：カラーピッカー画像
	public Image imgColPickerImg;
	private static int _ColorPickerImageCount = 6;

	//スクリプト配列：カラーピッカー履歴
	public colorBtnCtrl[] csColPickerColorHistory;

	//パネル配列：外枠（左右上下）
	public RectTransform[] panelMaskLRTB;

	//ウィンドウ：ペン太さ
	public GameObject winPenSize;

	//ペン太さ－背面
	public GameObject winPenSizeBack;

	//ライン設定
	public LineConfig LineConfig = null;

	//スクリプト：サウンド説明文
	public soundSubs sndSubs;

	//スライダー：カラーピッカー
	public Slider sldColorPickerSlider;

	//スクリプト：コンプリート効果
	public compEffects csCompEffects;

	//AndroidInfo.ScreenInfo
	private AndroidInfo.ScreenInfo scrInfo;

	//サウンド
	private mainSound snd;

	//デザインベースWH
	private Vector2 designBaseWH = new Vector2();

	//ウィンドウ番号
	private int winNo = 0;

	//完了
	private bool isComplete = false;

	//色ピッカー：上段
	private Color colCpUpper = new Color();

	//色ピッカー：画像色
	private Color colCpImg = new Color();

	//色ピッカー：画像値
	private float fCpVal = 0.0f;

	//色見本
	private Color[] colorPickerHistory;

	//色見本現在色
	private Color colorPickerHistoryCurrent;

	//画像位置
	private int colorPickerImagePos = 0;
	private Texture2D nowTexture;

	//色ピッカー：色取得タッチ
	private bool isColorPickerTouch = false;

	//タイム
	private float utm = 0f;

	//アップデート無効
	private bool isUpdateDisable = false;

	//Awake
	void Awake()
	{
		Application.targetFrameRate = 60;
	}

	//Start
	void Start()
	{
		//サウンド
		AudioSource se;
		AndroidInfo.getSeBgm( out snd, out se, AndroidInfo.Bgm_Paint);

		//サイズ情報
		scrInfo = AndroidInfo.makeScreenInfo( cam, cnv, snd);

		//サウンド説明文
		sndSubs.Init();

		//ボディ広告サイズ設定
		designBaseWH = AndroidInfo.setBodyAdSize( panelBody , panelAd , scrInfo.cnvW , scrInfo.AdSize2 );

		//設定
		setPanelSize();

		//ウィンドウを閉じておく
		winCompleteMask.SetActive( false);

		//ペイント：拡大・縮小ボタン
		btnZoomPlus.SetActive( false);
		btnZoomMinus.SetActive( false);
		btnZoomEnd.SetActive( false);

		//非完了にする
		isComplete = false;

		//サブウィンドウ閉じる
		allSubWinClose();

		//ペン太さを背面に移動
		winPenSize.transform.SetParent( winPenSizeBack.transform , true);
		winPenSize.SetActive( true);
		winPenSizeBack.SetActive( false);

		//ランダムで色を設定する
		guiColorSet( randomColor[ Random.Range( 0 , randomColor.Length)].color );

		//カラーピッカー初期化
		initColorPicker();

		//ボタン初期化
		initButtons();

		//コンプリート効果
		csCompEffects.Init( snd );

		//ゲームアナリティクス送信
		if( GameObject.Find( "GAv4") != null)
		{
			GameObject.Find( "GAv4").GetComponent<GoogleAnalyticsV4>().LogEvent( "game" , "transition" , "Coloring" , 1 );
			GameObject.Find( "GAv4").GetComponent<GoogleAnalyticsV4>().LogEvent( "game" , "coloring_world" , pcCCCtrl.getWorld().ToString() , 1 );
			GameObject.Find( "GAv4").GetComponent<GoogleAnalyticsV4>().LogEvent( "game" , "coloring_character" , pcCCCtrl.getWorld().ToString() + "_" + pcCCCtrl.getType().ToString() , 1 );
		}
	}

	//
	//ディスプレイ用設定
	//
	private void setPanelSize()
	{
		//パネルサイズ
		float sx = panelBody.rect.width;
		float sy = panelBody.rect.height;

		//エリアサイズ
		float pt1_y = panelTools1.rect.height;
		float pda_y = panelDrawArea.rect.height;
		float pt2_y = panelTools2.rect.height;
		float pbt_y = panelButtons.rect.height;

		float py = (sy - (pt1_y + pda_y + pt2_y + pbt_y)) / 2.0f;

		panelTools1.anchoredPosition	= new Vector2( 0.0f ,     -py);
		panelDrawArea.anchoredPosition	= new Vector2( 0.0f , -(py + pt1_y));
		panelTools2.anchoredPosition	= new Vector2( 0.0f , -(py + pt1_y + pda_y));

		//設計時のＸ座標
		float ox = panelBody.transform.localScale.x;

		//左右サイズ
		float lrThickness = (scrInfo.cnvW - designBaseWH.x * ox);
		panelMaskLRTB[0].sizeDelta = setXY( lrThickness / 2.0f , panelMaskLRTB[0].sizeDelta.y);
		panelMaskLRTB[1].sizeDelta = setXY( lrThickness / 2.0f , panelMaskLRTB[1].sizeDelta.y);

		//上下サイズ
		panelMaskLRTB[2].sizeDelta = setXY( panelMaskLRTB[2].sizeDelta.x, (py + pt1_y) * ox);
		panelMaskLRTB[3].sizeDelta = setXY( panelMaskLRTB[3].sizeDelta.x, scrInfo.AdSize2 + (pbt_y + py + pt2_y) * ox);

		//panelBodyの横いっぱいに描画エリアを表示するようにカメラのOrthographicSizeを増やす
		cam.orthographicSize *= scrInfo.cnvW / (panelDrawArea.rect.width * ox);
		panelDrawArea.gameObject.GetComponent<Image>().enabled = false;

		//カメラ位置半分
		float ch = scrInfo.cnvH / ox / 2.0f;

		//DrawArea中心位置までの距離
		float dsts = Mathf.Abs( py + pt1_y + pda_y/2.0f);

		//上下座標を貼り付きが見えないように合わせる
		float mv = dsts - ch;
		cam.gameObject.transform.position += Vector3.up * (mv * 2);

		//ズームアウト最大値をゲームのレイアウトに合わせて設定する
		//両面ＵＩが隠れるようなズームアウトは許可しない
		float zoomOutPosY = 1.0f - (py + pt1_y)*ox / (scrInfo.cnvH/2.0f);
		float zoomOutPosMinusY = 1.0f - ((pt2_y + py + pbt_y)*ox + scrInfo.AdSize2) / (scrInfo.cnvH/2.0f);
		float zoomOutPosX = 1.0f - lrThickness/2.0f / (scrInfo.cnvW/2.0f);

		pcSCCtrl.ValrelioSetCamera( cam.gameObject.transform.position , zoomOutPosY , zoomOutPosMinusY , zoomOutPosX , cam.orthographicSize , snd, sndSubs);
	}

	private Vector2 setXY( float x , float y)
	{
		return new Vector2( Mathf.Ceil(x) , Mathf.Ceil(y));
	}
	//カラーピッカー初期化
	private void initColorPicker()
	{
		//明るさ
		setColorPickerImgColor( 1.0f );

		//カラーピッカー上段初期化
		colCpUpper = new Color( 1.0f , 1.0f , 1.0f , 0.0f );

		//カラーピッカー方向初期化
		setColorPickerImage(1);

		//色履歴の取得
		colorPickerHistory = new Color[ csColPickerColorHistory.Length];
		for( int i = 0; i < csColPickerColorHistory.Length; i++)
		{
			colorPickerHistory[i] = AndroidInfo.getPalleteColor(i);
			csColPickerColorHistory[i].setColor(colorPickerHistory[i]);
		}

		//色見本現在色取得
		colorPickerHistoryCurrent = colorPickerHistory[0];
	}

	//カラーピッカー画像が変化した時
	private void setColorPickerImage( int add)
	{
		//画像位置
		colorPickerImagePos += add;
		if( colorPickerImagePos < 1)
		{
			colorPickerImagePos = _ColorPickerImageCount;
		}
		if( colorPickerImagePos > _ColorPickerImageCount)
		{
			colorPickerImagePos = 1;
		}
		//画像設定
		nowTexture = AndroidInfo.getColorPickerImageToSprite( imgColPickerImg , colorPickerImagePos);

		//明るさ
		setColorPickerImgColor( 1.0f);
		sldColorPickerSlider.value = 1.0f;

		//メモリ最適化
		Resources.UnloadUnusedAssets();
	}

	//カラーピッカー：明るさ変更
	private void setColorPickerImgColor( float v)
	{
		//明るさ
		fCpVal = Mathf.Clamp( v , 0.0f , 2.0f );

		//カラー値を変更
		colCpImg = Color.Lerp( Color.black , Color.white , Mathf.Clamp( fCpVal , 0.0f , 1.0f ));
		colCpUpper.a = Mathf.Clamp( fCpVal - 1.0f , 0.0f , 1.0f );

		//表示カラーを変更
		imgColPickerImg.color = colCpImg;
		imgColPickerUpper.color = colCpUpper;
	}

	//カラーピッカー：タッチ色の取得
	private void getColorPickerTouchCol( Vector2 v)
	{
		//タッチ座標
		int x = (int)v.x;
		int y = (int)v.y;

		//エラーチェック
		if( x < 0 || x >= _ColorPickerImgSizeX || y < 0 || y >= _ColorPickerImgSizeY)
		{
			return;
		}

		if( nowTexture == null)
		{
			return;
		}
		//色を取得
		Color c = nowTexture.GetPixel( x , y);
		float mv = colCpImg.r;
		float set = colCpUpper.a;

		//明るさ変更
		c.r *= mv;
		c.g *= mv;
		c.b *= mv;

		//上段追加
		c.r = c.r + set - c.r * set;
		c.g = c.g + set - c.g * set;
		c.b = c.b + set - c.b * set;

		//色を設定
		colorPickerHistoryCurrent = c;
		csColPickerColorHistory[0].setColor( colorPickerHistoryCurrent );
		for( int i=1; i<csColPickerColorHistory.Length; i++)
		{
			csColPickerColorHistory[i].setColor( colorPickerHistory[i-1]);
		}

		//カラータッチしたので閉じる動作に変更
		isColorPickerTouch = true;
	}

	//カラーピッカー：閉じる
	//-1は色指定なしの閉じる指定
	private void colorPickerClose( int num)
	{
		if( num < 0)
		{
			//色を取得をしていないなら、なにもない
			if( !isColorPickerTouch)
			{
				return;
			}

			//指定なしの閉じる場合は、カラー履歴の最初に色を追加するだけ(抜け１つ空けて追加)
			for( int i = csColPickerColorHistory.Length-1; i > 0; i--)
			{
				colorPickerHistory[i] = colorPickerHistory[i-1];
			}
			colorPickerHistory[0] = colorPickerHistoryCurrent;
		}
		else
		if( num < csColPickerColorHistory.Length)
		{
			//現在の色を読み込む（[i]の色を[0]に移動）
			colorPickerHistoryCurrent = csColPickerColorHistory[num].getColor();

			//色履歴の色を更新する（現在選択している色は[0]に移動、選択色は後ろに距離をつめて１つ飛ばしで代入）
			for( int i = 1, j = 0; j < csColPickerColorHistory.Length  &&  i < colorPickerHistory.Length; j++)
			{
				if( j == num)
				{
					continue;
				}
				colorPickerHistory[i] = csColPickerColorHistory[j].getColor();
				i++;
			}
			colorPickerHistory[0] = colorPickerHistoryCurrent;
		}
		else
		{
			//対応外
			return;
		}

		//パレットに色を設定する
		setColor( colorPickerHistory[0]);

		//色の履歴を保存する
		for( int i = 0; i < colorPickerHistory.Length; i++)
		{
			AndroidInfo.setPalleteColor( i , colorPickerHistory[i]);
		}
	}

	//ボタン初期化
	private void initButtons()
	{
		int idx = AndroidInfo.getPenSelect();

		if( !pcCCCtrl.isNurie())
		{
			//ぬりつぶしではない場合、ぬりつぶしを無効化する
			csPenTools[0].gameObject.SetActive(false);

			//ペン選択アイコンは消しておく
			imgMark.gameObject.SetActive( false );

			//塗り方のデフォルトがぬりつぶし（０）の場合、１に変更する
			if( idx == 0)
			{
				idx = 1;
			}
		}

		//拡大でなければセーブ
		if( idx != 6)
		{
			AndroidInfo.setPrevPenSelect( idx );
		}

		//最初に拡大削除を表示しないようにする
		for( int i=0; i<csPenTools.Length; i++)
		{
			csPenTools[i].penSelectForce( i == idx );
		}
		btnZoomPlus.SetActive( idx == 6);
		btnZoomMinus.SetActive( idx == 6);
		btnZoomEnd.SetActive( idx == 6);

		//ペン太さ
		idx = AndroidInfo.getPenSize();
		if( idx >=0 && idx < spPenSize.Length)
		{
			imgPenSize.sprite = spPenSize[idx];
		}

		//UNDO（最初は無効）
		csUndo.btnSet( false);
	}

	//選んだ色を適応
	public void setColor( Color c)
	{
		//色を保存
		AndroidInfo.setPalleteColor( c );
		guiColorSet( c );
	}
	private void guiColorSet( Color c)
	{
		for( int i=0; i<csPenTools.Length; i++)
		{
			csPenTools[i].setColor( c );
		}
		LineConfig.Color.Color = c;
	}

	//完成保存
	private void compSave()
	{
		winCompleteMask.SetActive( true);
		pcCCCtrl.completeSave();
		StartCoroutine( "compCheck");
	}

	//完成保存確認
	IEnumerator compCheck()
	{
		while( !pcCCCtrl.isCompleteSaveOk())
		{
			yield return new WaitForSeconds( 0.01f);
		}

		//サブウィンドウを閉じる
		allSubWinClose();

		winPenSizeBack.SetActive( false);
		btnZoomPlus.SetActive( false);
		btnZoomMinus.SetActive( false);
		btnZoomEnd.SetActive( false);

		//★ズーム最大なら、ズーム処理をスキップ

		//拡大ズーム
		if( !pcSCCtrl.isZoomMax())
		{
			float banpeiTm = 0.0f;
			pcSCCtrl.zoomStart( -1 );
			while( (banpeiTm < 2.0f) && !pcSCCtrl.isZoomMax())
			{
				banpeiTm += Time.deltaTime;
				yield return null;
			}
			pcSCCtrl.zoomEnd();

			//戻り確認
			banpeiTm = 0.0f;
			while( (banpeiTm < 2.0f) && !pcSCCtrl.isZoomOutPosOk())
			{
				banpeiTm += Time.deltaTime;
				yield return null;
			}

			//ちょっと待つ
			banpeiTm = 0.0f;
			while( banpeiTm < 1.0f)
			{
				banpeiTm += Time.deltaTime;
				yield return null;
			}
		}

		//キャンバスコントローラ非表示
		pcCCCtrl.gameObject.SetActive( false);

		//完成エフェクトに移動
		compPaintAnime anm = AndroidInfo.getPaintCompleteEffect_Prehab( pcCCCtrl.getWorld() , pcCCCtrl.getType() , pcCCCtrl.getCompleteDataFilePath());
		if( anm != null)
		{
			//画紙全体を移動
			csCompEffects.move();

			//コンプリートエフェクトが完了するまで待つ
			while( !anm.isCompleteAnimeOk())
			{
				yield return new WaitForSeconds( 0.01f);
			}
		}

		//ゲームをプレイする画面へ移動
		gotoPlay();
	}

	//リセット
	private void reset()
	{
		winCompleteMask.SetActive( true);

		//キャンバスコントローラ：ワーク用ファイルを削除する
		pcCCCtrl.deleteWorkFile();

		reload();
	}

	//戻る
	private void back()
	{
		winCompleteMask.SetActive( true);
		gotoBack();
	}

	//プレイ画面へ
	private void gotoPlay()
	{
		FadeManager.Instance.LoadLevel( AndroidInfo.Scene_04Play , 0.6f);
	}
	//本画面にリロード
	private void reload()
	{
		FadeManager.Instance.LoadLevel( AndroidInfo.Scene_03Paint , 0.6f);
	}
	//選択画面に戻る
	private void gotoBack()
	{
		FadeManager.Instance.LoadLevel( AndroidInfo.Scene_02Choice , 0.6f);
	}

	//一般ボタンのクリックSE再生
	public void PushSound()
	{
		snd.PlaySoundSE( mainSound._SE_BUTTON );
	}

	//ペンSEだけ鳴らす
	public void PushSound_Pen()
	{
		snd.PlaySoundSE( mainSound._SE_BUTTON_PEN );
	}

	//一時停止押下げ
	public void PushBack()
	{
		//完成後は処理なし
		if( isComplete)
		{
			return;
		}

		//サブウィンドウ表示するなら、親ウィンドウを閉じず、サブウィンドウを閉じるだけにする
		//閉じる枠の内側に配置したボタンなどは、PushSubWinClose自体に反応しなくなるので、改めて処理する必要あり
		if( winNo != 0)
		{
			PushSubWinClose();
		}
		else
		{
			PushPaintEnd();
		}
	}

	//ペンツール選択（引数：ペン番号）
	public void PushTool( string s)
	{
		//エラーチェック
		int idx = AndroidInfo.tryParse( s , 0);
		if( idx < 0 || idx >= csPenTools.Length)
		{
			return;
		}

		//選択ペン保存
		AndroidInfo.setPenSelect( idx );

		//拡大削除ボタン
		btnZoomPlus.SetActive(idx == 6);
		btnZoomMinus.SetActive(idx == 6);
		btnZoomEnd.SetActive(idx == 6);

		//拡大でなければセーブ
		if( idx != 6)
		{
			AndroidInfo.setPrevPenSelect( idx );
		}

		//ペン選択
		for( int i = 0; i < csPenTools.Length; i++)
		{
			if( i == idx)
			{
				//このタイミングでＳＥを再生する
				PushSound_Pen();

				//選択ペンの場合、最大化表示
				csPenTools[i].penSelect( true );
			}
			else
			{
				//選択ペン以外の場合、最小化表示
				csPenTools[i].penSelect(false );
			}
		}
	}

	//UNDO
	public void PushUndo()
	{
		pcCCCtrl.Undo();
		csUndo.btnSet( pcCCCtrl.UndoManager.HasUndo());
	}

	//パレット押下
	public void PushPallete()
	{
		//タッチ無効化
		winNo = 5;

		//クローズ指定を無効化する
		isColorPickerTouch = false;

		//色を再描画しておく
		for( int i=0; i<csColPickerColorHistory.Length; i++)
		{
			csColPickerColorHistory[i].setColor( colorPickerHistory[i]);
		}

		//タッチ画面表示
		winColorPicker.SetActive( true );
	}

	//ペンサイズ押下
	public void PushPenSize()
	{
		winPenSizeBack.SetActive( true );
	}
	//ペンサイズ戻る
	public void PushPenSizeWinClose()
	{
		winPenSizeBack.SetActive( false );
	}
	//ペンサイズ選択
	public void PushPenSizeChoice( string s)
	{
		//エラーチェック
		int idx = AndroidInfo.tryParse( s , 0);
		if( idx >= 0 && idx < spPenSize.Length)
		{
			//ペンサイズ（見た目）
			imgPenSize.sprite = spPenSize[idx];
		}

		//背面ウィンドウを閉じる
		winPenSizeBack.SetActive( false );
	}

	//画像拡大押下開始（[*]拡大場所）
	public void PushZoomOn( string s)
	{
		//キャンバス拡大
		pcSCCtrl.zoomStart( AndroidInfo.tryParse( s , 1));
	}
	//画像拡大押下終了
	public void PushZoomOff( string s)
	{
		pcSCCtrl.zoomEnd();
	}
	//画像拡大継続終了
	public void PushZoomEnd()
	{
		int idx = AndroidInfo.getPrevPenSelect();

		//拡大ツールのままなら、太ペンにする
		if( idx == 6 || (!pcCCCtrl.isNurie() && idx == 0))
		{
			//※初期は「塗」を選択する
			idx = 1;
		}

		PushTool( idx.ToString() );
	}

	//メニュー押下
	public void PushMenu()
	{
		//ＵＩ有効化
		winNo = 1;
		winMenu1.SetActive(true);
	}

	//メニュー：ペイント終了
	public void PushPaintEnd()
	{
		winNo = 2;
		winMenu1.SetActive( false );
		winMenu2.SetActive( true);
	}

	//メニュー：ペイントリセット
	public void PushPaintReset()
	{
		winNo = 3;
		winMenu1.SetActive( false );
		winMenu3.SetActive( true);
	}

	//メニュー：ペイント完成
	public void PushComplete()
	{
		winNo = 4;
		winMenu4.SetActive( true);
	}

	//子ウィンドウからメニューに戻る
	public void PushSubWinClose()
	{
		switch( winNo)
		{
			//メニューから閉じる
			case 1:
				winMenu1.SetActive( false);
				winNo  = 0;
				break;
			//ペイント終了から閉じる
			case 2:
				winMenu2.SetActive( false);
				winMenu1.SetActive( true);
				winNo  = 1;
				break;
			//ペイントリセットから閉じる
			case 3:
				winMenu3.SetActive( false);
				winMenu1.SetActive( true);
				winNo  = 1;
				break;
			//塗り終了から閉じる
			case 4:
				winMenu4.SetActive( false);
				winNo  = 0;
				break;

			//カラーピッカーから閉じる
			case 5:
				colorPickerClose(-1);
				winColorPicker.SetActive( false);
				winNo = 0;
				break;
		}
	}

	//はい
	public void PushYes()
	{
		switch( winNo)
		{
			//ペイント終了
			case 2:
				allSubWinClose();
				back();
				break;
			//ペイントリセット
			case 3:
				allSubWinClose();
				reset();
				break;
			//ペイント完成
			case 4:
				allSubWinClose();
				isComplete = true;
				compSave();
				break;
			default:
				break;
		}
	}

	//いいえ
	public void PushNo()
	{
		PushSubWinClose();
	}

	//カラーピッカー：履歴の色を選んだ
	public void PushCpColHistory( string arg)
	{
		//エラーチェック
		int idx = AndroidInfo.tryParse( arg , -1);

		//色履歴を更新して閉じる
		colorPickerClose( idx );
		winColorPicker.SetActive( false);
		winNo = 0;
	}

	//色ピッカー：画像内押した時
	public void CpImgDown( Vector2 v)
	{
		//色を取得
		getColorPickerTouchCol( v );
	}
	//色ピッカー：画像内ドラッグ中
	public void CpImgDrag( Vector2 v)
	{
		//色を取得
		getColorPickerTouchCol( v );
	}
	//色ピッカー：画像内指から離れた
	public void CpImgOver( Vector2 v)
	{
		// ・UIからも参照しているので離れた時に、何もしないが必要
	}

	//明るさ：変化した
	public void ChangeCpSlider( float val)
	{
		setColorPickerImgColor( val);
	}

	//★『左』が押された
	public void PushCpLeft()
	{
		setColorPickerImage(-1);
	}
	//★『右』が押された
	public void PushCpRight()
	{
		setColorPickerImage(1);
	}

	//====
	//各ウィンドウを閉じる
	//====
	private void allSubWinClose()
	{
		winMenu1.SetActive( false);
		winMenu2.SetActive( false);
		winMenu3.SetActive( false);
		winMenu4.SetActive( false);

		winColorPicker.SetActive( false);

		winNo = 0;
	}

	//Update関数
	void Update()
	{
		//処理無効
		if( isUpdateDisable)
		{
			return;
		}

		//ANDROIDの場合、戻るボタンの処理
		if( Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown(KeyCode.Home) ||
				Input.GetKeyDown(KeyCode.Escape))
			{
				PushBack();
			}
		}

		//一瞬でも、戻す項目があると、処理が走るが、判定処理なので大丈夫かと・・・。＞＞修正したが・・・
		if( !csUndo.isEnable())
		{
			utm += Time.deltaTime;
			if( utm >= 0.5f)
			{
				csUndo.btnSet( pcCCCtrl.UndoManager.HasUndo());
				utm = 0.0f;
			}
		}
	}

	//width 460
	//height 460
	//image size  number 6
}
