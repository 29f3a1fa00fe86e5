/*
 * Keeps the player's saved progress in one GameDataClass object held by a scene-persistent
 * singleton. Awake loads it from an AES-encrypted MessagePack file, or resets it to defaults and
 * writes a fresh file when the file is missing or cannot be read. Points and upgrade levels each
 * carry a shadow copy offset by a constant. Every change through AddPoint or ChangeLvData first
 * repairs the real value from its shadow, then updates both. Callers must call SaveData themselves
 * after changes, except where DataInit and SetDebData save.
 */
using UnityEngine;
using System;
using System.IO;
using MsgPack;

/// <summary>
/// Serialized as a whole by MessagePack, so field changes alter the stored format and older files
/// may fail to unpack, which resets the data.
/// </summary>
public class GameDataClass
{
    public bool SoundMute;
    public ulong PlayCt;
    public int MovieMitaCt;
    public int TutorialSt;
    public int ReviewCt;

    public long MaxPoint;       // ランキングで表示する最大のポイント
    public long ChMaxPoint;     // ランキング表示後のポイント

    public decimal Point;         // 現在のポイント
    /// <summary>
    /// Kept equal to Point + 100; if the two disagree, AddPoint rebuilds Point from this value.
    /// </summary>
    public decimal ChPoint;       // ランキング表示後のポイント

    /// <summary>
    /// Indexed by (int)EN_LV_KIND; DataInit creates seven slots, all starting at level 0.
    /// </summary>
    public int[] LvData;            // 各種データのレベル
    /// <summary>
    /// Each entry is kept at the matching LvData entry + 99 by SetLvData and ChangeLvData, so 99 means level 0.
    /// </summary>
    public int[] ChLvData;          // 各種データのレベル表示後のレベル

    public int StageClearNo;
    public int StoryClearNo;

    public int[] StageWaveClearNo;

    public bool DelAdsFlg;
}

public class PlayerDataManagerScript : SingletonMonoBehaviour<PlayerDataManagerScript>
{
    #region 変数
    [HideInInspector] public GameDataClass GameData;                  // プレイヤーデータの原本
    AesCryptography AesClass = new AesCryptography();

    [HideInInspector] public ulong KonkaiPoint;                         // 今回のポイント
    [HideInInspector] public int KonkaiClearStageNo;                    // 今回のクリアウェーブ数

    [HideInInspector] public bool DougaOK;                              // 動画観れるよフラグ
    [HideInInspector] public bool DougaClose;
    [HideInInspector] public bool ZenmenKoukouFlg;

    [HideInInspector] public Entity_WaveData ExWaveData;
    [HideInInspector] public Entity_PlayerStatusData ExPlayerData;

    [HideInInspector] public bool StageClearFlg;                        // フラグ：ステージをクリアしたかどうか
    [HideInInspector] public bool ResultNextAreaFlg;
    [HideInInspector] public bool KoukokuWaitFlg;

    /// <summary>
    /// Highest allowed level per kind, indexed by (int)EN_LV_KIND; SetLvData and ChangeLvData clamp
    /// to these.
    /// </summary>
    int[] MaxLvNum = { 999, 299, 299, 4, 4, 99 };

    GameManagerScript GameManagerSc;

    [HideInInspector] public bool WebWaitFlg;               // 外部リンク用
    [HideInInspector] public bool RunPauseFlg;              // 走れ用 ポーズフラグ

    [HideInInspector] public bool AreaClearFlg;         //ロード順通常ゲーム開始｜走行｜ゲームオーバー
                                                        //ロード順通常ゲーム開始｜走行｜穴に引っかかる｜クリア（エリアを抜ける）｜リザルト（エリアクリア）｜通常ゲーム開始
                                                        //ロード順通常ゲーム開始｜走行｜ボスに触れる｜バトル開始｜バトル勝利｜クリア（エリアを抜ける）｜リザルト（エリアクリア）｜通常ゲーム開始
                                                        //ロード順通常ゲーム開始｜走行｜ボスに触れる｜バトル開始｜走行再開｜バトル負け｜ゲームオーバー＞リザルトへ
                                                        //ロード順通常ゲーム開始｜走行｜ボスに触れる｜バトル開始｜走行再開｜バトル勝利｜クリア（エリアを抜ける）｜リザルト（エリアクリア）｜通常ゲーム開始

    [HideInInspector] public bool CustomBannerDialogFlg;
    [HideInInspector] public bool MyWebDialogFlg;
    [HideInInspector] public bool KakinDialogFlg;
    #endregion 変数

    #region 初期化
    void Awake()
    {

        // 削除対象オブジェクトを保持
        if (this != SingletonMonoBehaviour<PlayerDataManagerScript>.Instance)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(this);

        KonkaiPoint = 0;
        DougaOK = false;
        DougaClose = false;
        ZenmenKoukouFlg = false;
        ExWaveData = Resources.Load<Entity_WaveData>("WaveData");
        ExPlayerData = Resources.Load<Entity_PlayerStatusData>("PlayerStatusData");

        StageClearFlg = false;
        ResultNextAreaFlg = false;
        KoukokuWaitFlg = false;

        WebWaitFlg = false;                         // 外部リンクの有効無効フラグ
        RunPauseFlg = false;                        // 走れ用 ポーズフラグ

        CustomBannerDialogFlg = false;
        MyWebDialogFlg = false;
        KakinDialogFlg = false;

        // Must be set before DataLoad, because SetDebData reads its debug flags.
        GameManagerSc = SingletonMonoBehaviour<GameManagerScript>.Instance;

        DataLoad();
    }
    #endregion 

    string getDataFileName()
    {
        // read file name
        string pastr = Application.persistentDataPath;
        string szFile = string.Empty;
        // The save file lives in the platform's per-app persistent folder, so it survives scene
        // loads and app restarts.
        szFile = string.Format("{0}/{1}", pastr, "PDATA.bin");
        return szFile;
    }

    /// <summary>
    /// Replaces all progress with defaults and writes them to disk at once, so a later load finds a
    /// valid file.
    /// </summary>
    public void DataInit()
    {
        // create new object
        GameData = new GameDataClass();

        GameData.SoundMute = false;
        GameData.ReviewCt = 50;
        GameData.PlayCt = 0;
        GameData.MovieMitaCt = 0;
        GameData.TutorialSt = 0;

        GameData.MaxPoint = 0;
        // The shadow values start consistent with the real ones: ChPoint 100 = Point 0 + 100, and
        // each ChLvData 99 = level 0 + 99.
        GameData.ChMaxPoint = 99;
        GameData.Point = 0;
        GameData.ChPoint = 100;

        GameData.LvData = new int[7];
        GameData.ChLvData = new int[] { 99, 99, 99, 99, 99, 99, 99};

        GameData.StageClearNo = 0;
        GameData.StoryClearNo = 0;

        GameData.StageWaveClearNo = new int[99];
        for(int i = 0; i < 99; i++)
        {
            GameData.StageWaveClearNo[i] = 0;
        }

        GameData.DelAdsFlg = false;

        SaveData();
    }

    /// <summary>
    /// Returns true only when an existing file was read and decoded; false means progress was reset
    /// to defaults. Debug overrides apply in every case.
    /// </summary>
    public bool DataLoad()
    {
        string szFile = getDataFileName();

        // まず、ファイルがあるか確認
        bool isExistPlayerFile = File.Exists(szFile);
        if (isExistPlayerFile == false)
        {
            Debug.LogWarning("ファイルなし : " + szFile);
            Debug.LogWarning("初期化する");

            DataInit();
            SetDebData();

            return false;
        }
        
        GameDataClass tmpData = null;

        // ぷれいやー の データ
        bool bErr = DeployPlayerData(szFile, ref tmpData);
        // A read or decode failure drops the old progress, and DataInit overwrites the file with
        // defaults.
        if (bErr)
        {
            Debug.Log("PlayerData 初期化する");

            DataInit();
            SetDebData();

            return false;
        }

        GameData = tmpData;

        SetDebData();

        return true;
    }

    /// <summary>
    /// Applies developer overrides taken from GameManagerScript flags. The point override keeps
    /// ChPoint at Point + 100, and level overrides go through SetLvData's clamping.
    /// </summary>
    private void SetDebData()
    {
        if (GameManagerSc.Deb_ClearStageFlg)
        {
            Debug.LogError("クリアステージを設定するフラグが立ってるよ。絶対このまま出荷しないよ");
            GameData.StageClearNo = SingletonMonoBehaviour<GameManagerScript>.Instance.Deb_ClearStage;
            GameData.StoryClearNo = SingletonMonoBehaviour<GameManagerScript>.Instance.Deb_StoryNo;
            GameData.TutorialSt = SingletonMonoBehaviour<GameManagerScript>.Instance.Deb_TutorialSt;
        }

        if (GameManagerSc.Deb_PointFlg)
        {
            Debug.LogError("ポイント設定するフラグが立ってるよ。絶対このまま出荷しないよ");
            GameData.Point = SingletonMonoBehaviour<GameManagerScript>.Instance.Deb_Point;
            GameData.ChPoint = SingletonMonoBehaviour<GameManagerScript>.Instance.Deb_Point + 100;
        }

        if (GameManagerSc.Deb_PlayerLvFlg)
        {
            Debug.LogError("Lv設定。絶対このまま出荷しないよ");
            SetLvData(EN_LV_KIND.ATK, GameManagerSc.Deb_AtkLv);
            SetLvData(EN_LV_KIND.FIRST_ATK, GameManagerSc.Deb_FirstAtkLv);
            SetLvData(EN_LV_KIND.RENZOKU_ATK, GameManagerSc.Deb_RenzokuAtkLv);
            SetLvData(EN_LV_KIND.HP, GameManagerSc.Deb_HpLv);
            SetLvData(EN_LV_KIND.JUMP, GameManagerSc.Deb_JumpLv);
            SetLvData(EN_LV_KIND.LUCK, GameManagerSc.Deb_LuckLv);
        }

        // The file is written only when at least one override was applied.
        if(SingletonMonoBehaviour<GameManagerScript>.Instance.Deb_ClearStageFlg ||
            SingletonMonoBehaviour<GameManagerScript>.Instance.Deb_PointFlg ||
            SingletonMonoBehaviour<GameManagerScript>.Instance.Deb_PlayerLvFlg)
        {
            SaveData();
        }
    }

    // データのぷれいやー
    bool DeployPlayerData(string szFile, ref GameDataClass gdata)
    {
        // Returns true on failure. Only IOException and FormatException are caught here; other
        // exceptions reach the caller.
        bool bErr = false;
        gdata = null;
        try
        {
            // ファイルの読み込み.
            byte[] bin;
            bin = File.ReadAllBytes(szFile);
            // 解析する.
            byte[] res = AesClass.Decrypt(bin);

            // MessagePackオブジェクトを構築する
            var packer = new ObjectPacker();
            gdata = packer.Unpack<GameDataClass>(res);

            bErr = false;
        }
        catch (IOException e)
        {
            Debug.LogError("Err = " + e.Message);
            bErr = true;
        }
        catch (FormatException e)
        {
            Debug.LogError("PlayerData FormatError: " + e.Message);
            bErr = true;
        }

        return bErr;
    }

    // シリアライズ
    public void SaveData()
    {
        var packer = new ObjectPacker();
        var packed = packer.Pack(GameData);

        byte[] enc = AesClass.Encrypt(packed);

        // ファイルを保存する.
        string szFile = getDataFileName();
        File.WriteAllBytes(szFile, enc);
    }

    // データ設定
    public void SetLvData(EN_LV_KIND lv_kind, int lv)
    {
        // Clamps to the range 0 to MaxLvNum[kind]; for example, a kind capped at 4 given 7 stores
        // 4, and -2 stores 0.
        if(lv < 0)
        {
            lv = 0;
        }
        else if(lv > MaxLvNum[(int)lv_kind])
        {
            lv = MaxLvNum[(int)lv_kind];
        }

        GameData.LvData[(int)lv_kind] = lv;
        GameData.ChLvData[(int)lv_kind] = lv + 99;
    }

    /// <summary>
    /// レベルアップダウン処理
    /// </summary>
    /// <param name="lv_kind"></param>
    /// <param name="ch"></param>
    public void ChangeLvData(EN_LV_KIND lv_kind, int ch)
    {
        // A mismatch with the shadow copy is treated as corruption, and the level is rebuilt from
        // ChLvData before the change.
        if(GameData.LvData[(int)lv_kind] != (GameData.ChLvData[(int)lv_kind] - 99))
        {
            Debug.LogError("レベル異常");
            GameData.LvData[(int)lv_kind] = GameData.ChLvData[(int)lv_kind] - 99;
        }

        // Example: level 3 with shadow 102, ch = +2 on a kind capped at 4 gives 5, which is
        // clamped to 4, and the shadow becomes 103.
        int wLv = GameData.LvData[(int)lv_kind] + ch;
        if (wLv < 0)
        {
            wLv = 0;
        }
        else if (wLv > MaxLvNum[(int)lv_kind])
        {
            wLv = MaxLvNum[(int)lv_kind];
        }

        GameData.LvData[(int)lv_kind] = wLv;
        GameData.ChLvData[(int)lv_kind] = GameData.LvData[(int)lv_kind] + 99;
    }

    /// <summary>
    /// Turns stored levels into play stats. Count stats are offsets: HP level 0 gives 1, and JUMP
    /// level 0 gives 2 jumps. Attack values come from the ExPlayerData row at that level, so each
    /// level up to its cap needs a row.
    /// </summary>
    public void SetPlayerData(ref ST_PlayerData PlayerData)
    {
        // ライフの回復量を抽出
        PlayerData.HpNum = GameData.LvData[(int)EN_LV_KIND.HP] + 1;

        // ジャンプ回数抽出
        PlayerData.JumpCt = GameData.LvData[(int)EN_LV_KIND.JUMP] + 2;

        // 運レベル抽出
        PlayerData.LuckLv = GameData.LvData[(int)EN_LV_KIND.LUCK] + 1;

        // 宝箱のアイテム取得時間
        PlayerData.ItemTime = 5.0f;

        // 攻撃力抜き出し
        int atkLv = GameData.LvData[(int)EN_LV_KIND.ATK];
        PlayerData.Atk = ExPlayerData.param[atkLv].AtkNum;
        PlayerData.AtkKeisuu = ExPlayerData.param[atkLv].AtkKeisuu;

        // 初撃攻撃力補正値
        PlayerData.FirstAtk = ExPlayerData.param[GameData.LvData[(int)EN_LV_KIND.FIRST_ATK]].FirstAtkNum;

        // 連撃攻撃力補正値
        PlayerData.RenzokuAtk = ExPlayerData.param[GameData.LvData[(int)EN_LV_KIND.RENZOKU_ATK]].RenzokuAtkNum;

        // 最大エネルギー
        PlayerData.MaxAtkGage = 300.0f;

        // エネルギー一気増加値
        PlayerData.AtkGage1SUp = 480.0f;
    }

    public void AddPoint(decimal sp)
    {
        // Same shadow check as ChangeLvData, using an offset of 100.
        if (GameData.Point != (GameData.ChPoint-100))
        {
            Debug.LogError("ポイントデータが変になったよ");
            GameData.Point = (GameData.ChPoint - 100);
        }

        GameData.Point += sp;

        // Only the bound in the direction of sp is checked. Example: Point 50, sp -80 gives -30,
        // which is clamped to 0, and ChPoint becomes 100.
        if (sp >= 0)
        {
            if (GameData.Point > 999999999999999999999999999m)
            {
                Debug.LogError("ポイントの最大を超えたよ");
                GameData.Point = 999999999999999999999999999m;
            }
        }
        else if (GameData.Point < 0)
        {
            Debug.LogError("ポイントの最小を超えたよ");
            GameData.Point = 0;
        }

        // Restores the shadow invariant after every add, including the clamped cases.
        GameData.ChPoint = GameData.Point + 100;
    }

    // ストア画面、バッジ
    public void CheckStoreNew(GameObject badge_obj)
    {
        long wJyouken = 0;

        // Lv1の値段
        wJyouken = ExPlayerData.param[GameData.LvData[(int)EN_LV_KIND.ATK]].AtkPoint;

        // Compares a long cost with the decimal Point, so very large point totals compare exactly.
        if (wJyouken <= GameData.Point && wJyouken != -1)
        {
            badge_obj.SetActive(true);
            return;
        }

        wJyouken = ExPlayerData.param[GameData.LvData[(int)EN_LV_KIND.FIRST_ATK]].FirstAtkPoint;

        if (wJyouken <= GameData.Point && wJyouken != -1)
        {
            badge_obj.SetActive(true);
            return;
        }

        wJyouken = ExPlayerData.param[GameData.LvData[(int)EN_LV_KIND.RENZOKU_ATK]].RenzokuAtkPoint;

        if (wJyouken <= GameData.Point && wJyouken != -1)
        {
            badge_obj.SetActive(true);
            return;
        }

        wJyouken = ExPlayerData.param[GameData.LvData[(int)EN_LV_KIND.HP]].HpNumPoint;

        if (wJyouken <= GameData.Point && wJyouken != -1)
        {
            badge_obj.SetActive(true);
            return;
        }

        wJyouken = ExPlayerData.param[GameData.LvData[(int)EN_LV_KIND.JUMP]].JumpNumPoint;

        if (wJyouken <= GameData.Point && wJyouken != -1)
        {
            badge_obj.SetActive(true);
            return;
        }

        wJyouken = ExPlayerData.param[GameData.LvData[(int)EN_LV_KIND.LUCK]].LuckPoint;

        if (wJyouken <= GameData.Point && wJyouken != -1)
        {
            badge_obj.SetActive(true);
            return;
        }

        badge_obj.SetActive(false);
    }
}
