/*
 * Drives a world-map screen built from NGUI widgets that it reaches through the UICollection on
 * the same GameObject. Start records the scene's map buttons under Object_MapData, keyed by name
 * as "ibtn_world_N". It also keeps three hidden template buttons for the world, area and level
 * lists, and it hides the detail, list and cover panels. Spot buttons of one world are loaded on
 * demand from Object_MapDetailData. List buttons are cloned from a template and numbered from 1,
 * and each public list method passes its own prefix and dictionary to a shared private helper.
 * Every lookup is prefix plus number, and a missing key is skipped.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ワールドマップのGUI.
/// </summary>
public class GuiWorldMap : MonoBehaviour
{
    // ボタンの名前
    private const string worldDefaultName = "ibtn_worldButton_"; // ワールドのデフォルト名.
    /// <summary>
    /// Each list button is named prefix plus its 1-based number, so "ibtn_missionButton_3" is the
    /// third area clone; every area lookup rebuilds this key.
    /// </summary>
    private const string areaDefaultName = "ibtn_missionButton_"; // エリアのデフォルト名.
    private const string levelDefaultName = "ibtn_levelButton_"; // レベルのデフォルト名.

    // UICollection
    private UICollection worldMapUI; // UICollectionでオブジェクトを取得してる.

    // 制御用
    private Dictionary<string, UIImageButton> worldMapDict = new Dictionary<string, UIImageButton>(); // ワールドマップ上のボタン群.
    /// <summary>
    /// Holds only the spot buttons of the world last loaded by GetWorldMapDetailButton, keyed by
    /// name such as "ibtn_NormalStage_5"; loading another world replaces the whole content.
    /// </summary>
    private Dictionary<string, UIImageButton> worldMapDetailDict = new Dictionary<string, UIImageButton>(); // ワールドマップ詳細上のボタン群.

    // InstantiteSetting
    private GameObject worldListBaseObject; // ワールドボタンのベースオブジェクト.
    /// <summary>
    /// Keys are worldDefaultName plus 1..count, added by CreateListButton and emptied by
    /// DestoryListButton; the area and level dictionaries below follow the same rule with their own
    /// prefixes.
    /// </summary>
    private Dictionary<string, UIImageButton> worldDict = new Dictionary<string, UIImageButton>(); // ワールドボタンのディレクトリ.
    private GameObject areaListBaseObject; // エリアボタンのベースオブジェクト.
    private Dictionary<string, UIImageButton> areaDict = new Dictionary<string, UIImageButton>(); // エリアボタンのディレクトリ.
    private GameObject levelListBaseObject; // レベルボタンのベースオブジェクト.
    private Dictionary<string, UIImageButton> levelDict = new Dictionary<string, UIImageButton>(); // レベルボタンのディレクトリ.
    /// <summary>
    /// Number of the map button whose sprite_Choice mark is on; it stays 0 until the first
    /// successful selection, and "ibtn_world_0" does not match a key unless such a button exists.
    /// </summary>
    private int selectedWorldObjectNo; // 選択中のワールドマップボタン番号.
    /// <summary>
    /// Number of the marked spot in the loaded world; ReSetSpriteWorldMapDetailButton puts it back
    /// to 0 whenever a world's spots are reloaded.
    /// </summary>
    private int selectedWorldDetailObjectNo; // 選択中のワールドマップ詳細ボタン番号.

    /// <summary>
    /// 起動時処理.
    /// </summary>
    void Awake()
    {
        // GetComponent returns null when no UICollection is attached, and the first lookup in
        // Start would then throw.
        this.worldMapUI = GetComponent<UICollection>();
        this.worldMapDict.Clear();
        this.worldMapDetailDict.Clear();
        this.worldDict.Clear();
        this.areaDict.Clear();
        this.levelDict.Clear();
    }

    /// <summary>
    /// 開始時処理.
    /// </summary>
    void Start()
    {
        // Must finish before any list method is called: it captures the three template buttons,
        // and CreateListButton reads their transforms.
        this.DefaultState();
    }

    private void OnDestroy()
    {
        // Only the references are dropped here; the GameObjects they point to are not destroyed by
        // this method.
        this.worldMapDict.Clear();
        this.worldMapDetailDict.Clear();
        this.worldDict.Clear();
        this.areaDict.Clear();
        this.levelDict.Clear();
    }
    
    /// <summary>
    /// デフォルトの状態.
    /// </summary>
    private void DefaultState()
    {
        // The three bases are taken before their panels are hidden, because hiding deactivates the
        // parent panels and later name lookups might not reach children of an inactive object.
        this.GetWorldListBase();
        this.GetAreaListBase();
        this.GetLevelListBase();
        this.GetWorldMapButtons();
        // Hides every world's spot container, so no spot buttons show until
        // SetActiveMapDetailButton turns one on.
        this.SetActiveMapDetailButtonAll(false);
        this.SetActiveLevelListPanel(false);
        this.SetActiveAreaListPanel(false);
        this.SetActiveHidePlane(false);
    }

    //「Object_MapData」配下のボタンを取得して、Dictionaryに格納
    private void GetWorldMapButtons()
    {
        // Collects the UIImageButton components under Object_MapData, as the Unity call gathers
        // them, on the object and its children.
        var buttons = this.worldMapUI.GetUIGameObject("Object_MapData").GetComponentsInChildren<UIImageButton>();
        foreach (var button in buttons)
        {
            // When two buttons share a name, the first one found is kept and the later one cannot
            // be reached by name.
            if (!this.worldMapDict.ContainsKey(button.name))
            {
                this.worldMapDict.Add(button.name, button);
            }
        }
    }

    /// <summary>
    /// ワールドマップドラッグパネルのゲームオブジェクトのゲットメソッド.
    /// </summary>
    /// <returns>ワールドマップドラッグパネル.</returns>
    public GameObject GetWorldMapDragPanel()
    {
        // The draggable panel is taken to be the parent of Object_MapData, so moving that object
        // in the hierarchy changes what is returned.
        return this.worldMapUI.GetUIGameObject("Object_MapData").transform.parent.gameObject;
    }

    /// <summary>
    /// ワールドマップボタンのゲームオブジェクトのゲットメソッド.
    /// </summary>
    /// <param name="worldNo">ワールド番号.</param>
    /// <returns>ワールドマップボタン.</returns>
    public GameObject GetWorldMapButtonObject(int worldNo)
    {
        // Returns null for worldNo below 1, before Start has filled the dictionary, or when no
        // "ibtn_world_N" button exists.
        var returnObject = default(GameObject);
        if (worldNo >= 1 && this.worldMapDict.Count > 0)
        {
            var objectName = "ibtn_world_" + worldNo;
            if (this.worldMapDict.ContainsKey(objectName))
            {
                returnObject = this.worldMapDict[objectName].gameObject;
            }
        }

        return returnObject;
    }

    /// <summary>
    /// ワールドマップボタンの無効セットメソッド.
    /// </summary>
    /// <param name="worldNo">ワールド番号.</param>
    /// <param name="sw">スイッチ.</param>
    public void DisableWorldMapButton(int worldNo, bool sw)
    {
        if (worldNo >= 1 && this.worldMapDict.Count > 0)
        {
            var objectName = "ibtn_world_" + worldNo;
            if (this.worldMapDict.ContainsKey(objectName))
            {
                // Passing true enables the button and false disables it, despite the method's
                // name; see DisableButton.
                this.DisableButton(this.worldMapDict[objectName], sw);
            }
        }
    }

    /// <summary>
    /// ワールドマップボタンの名前セットメソッド.
    /// </summary>
    /// <param name="worldNo">ワールド番号.</param>
    /// <param name="text">テキスト.</param>
    public void SetNameWorldMapButton(int worldNo, string text)
    {
        if (worldNo >= 1 && this.worldMapDict.Count > 0)
        {
            var objectName = "ibtn_world_" + worldNo;
            if (this.worldMapDict.ContainsKey(objectName))
            {
                // The name label is the direct child named txt_Name; the null check covers only a
                // missing UILabel on that child.
                var label = this.worldMapDict[objectName].transform.FindChild("txt_Name").GetComponent<UILabel>();
                if (label != null)
                {
                    label.text = text;
                }
            }
        }
    }

    /// <summary>
    /// ワールドマップボタンのコメントセットメソッド.
    /// </summary>
    /// <param name="worldNo">ワールド番号.</param>
    /// <param name="text">テキスト.</param>
    /// <param name="color">カラー(1 : red, 2 : yellow , 3 : white).</param>
    public void SetCommentWorldMapButton(int worldNo, string text, int color)
    {
        if (worldNo >= 1 && this.worldMapDict.Count > 0)
        {
            var objectName = "ibtn_world_" + worldNo;
            if (this.worldMapDict.ContainsKey(objectName))
            {
                var label = this.worldMapDict[objectName].transform.FindChild("txt_Comment").GetComponent<UILabel>();
                if (label != null)
                {
                    // A color value other than 1, 2 or 3 leaves this empty, so the text is shown
                    // with only the closing "[-]" tag and keeps the label's own colour.
                    string colorCord = string.Empty;
                    switch (color)
                    {
                        case 1: colorCord = "[ff1b1b]"; break;
                        case 2: colorCord = "[ffde00]"; break;
                        case 3: colorCord = "[ffffff]"; break;
                    }

                    // NGUI reads a leading bracketed hex code as a colour and "[-]" as its end, so
                    // only this text is tinted; for example color 2 and "Hot" give
                    // "[ffde00]Hot[-]".
                    label.text = colorCord + text + "[-]";
                }
            }
        }
    }

    /// <summary>
    /// ワールドマップボタンのフォーカスセットメソッド.
    /// </summary>
    /// <param name="worldNo">ワールド番号.</param>
    public void SetSelectSpriteWorldMapButton(int worldNo)
    {
        if (worldNo >= 1 && this.worldMapDict.Count > 0)
        {
            var objectName = "ibtn_world_" + worldNo;
            // Built from the stored number before it is changed, so it names the button that is
            // losing the mark.
            var oldObjectName = "ibtn_world_" + this.selectedWorldObjectNo;
            // The old mark is turned off only when the target differs from the stored number and
            // the old button is enabled; calling again with the same number changes nothing.
            if (this.worldMapDict.ContainsKey(oldObjectName) && worldNo != this.selectedWorldObjectNo && this.worldMapDict[oldObjectName].isEnabled)
            {
                this.worldMapDict[oldObjectName].transform.FindChild("sprite_Choice").gameObject.SetActive(false);
            }

            // The mark moves, and the stored number changes, only when the target button exists
            // and is enabled.
            if (this.worldMapDict.ContainsKey(objectName) && worldNo != this.selectedWorldObjectNo && this.worldMapDict[objectName].isEnabled)
            {
                this.worldMapDict[objectName].transform.FindChild("sprite_Choice").gameObject.SetActive(true);
                this.selectedWorldObjectNo = worldNo;
            }
        }
    }

    /// <summary>
    /// ワールドマップ詳細ボタンの取得メソッド.
    /// </summary>
    /// <param name="worldNo">ワールド番号.</param>
    public void GetWorldMapDetailButton(int worldNo)
    {
        var parentObject = this.worldMapUI.GetUIGameObject("Object_MapDetailData").transform;
        var count = parentObject.childCount;
        // worldNo is 1-based over the children of Object_MapDetailData, so world 3 is child index
        // 2; out of range, the previously loaded spots stay in the dictionary.
        if (worldNo > 0 && worldNo <= count)
        {
            // Cleared before filling so that spot names of the previous world, which repeat across
            // worlds, are not mixed in.
            this.worldMapDetailDict.Clear();
            var buttons = parentObject.GetChild(worldNo - 1).GetComponentsInChildren<UIImageButton>();
            foreach (var button in buttons)
            {
                if (!this.worldMapDetailDict.ContainsKey(button.name))
                {
                    this.worldMapDetailDict.Add(button.name, button);
                }
            }

            // Runs after the fill so every newly loaded spot gets its stage sprite and a cleared
            // mark, and the stored selection goes back to 0.
            this.ReSetSpriteWorldMapDetailButton();
        }
    }

    /// <summary>
    /// ワールドマップ詳細ドラッグパネルのゲームオブジェクトのゲットメソッド.
    /// </summary>
    /// <param name="worldNo">ワールド番号.</param>
    /// <returns>ワールドマップドラッグパネル.</returns>
    public GameObject GetWorldDetailMapDragPanel(int worldNo)
    {
        var parentObject = this.worldMapUI.GetUIGameObject("Object_MapDetailData").transform;
        var count = parentObject.childCount;
        var returnObject = default(GameObject);
        // Same 1-based child mapping as GetWorldMapDetailButton; out of range, null is returned.
        if (worldNo > 0 && worldNo <= count)
        {
            returnObject = parentObject.GetChild(worldNo - 1).gameObject;
        }

        return returnObject;
    }

    /// <summary>
    /// ワールドマップボタンのゲームオブジェクトのゲットメソッド.
    /// </summary>
    /// <param name="spotNo">スポット番号.</param>
    /// <returns>ワールドマップボタン.</returns>
    public GameObject GetWorldDetailMapButtonObject(int spotNo)
    {
        var returnObject = default(GameObject);
        // Unlike the selection method below, spot 0 is accepted here, so "ibtn_NormalStage_0" can
        // be returned when it exists.
        if (spotNo >= 0 && this.worldMapDetailDict.Count > 0)
        {
            var objectName = "ibtn_NormalStage_" + spotNo;
            if (this.worldMapDetailDict.ContainsKey(objectName))
            {
                returnObject = this.worldMapDetailDict[objectName].gameObject;
            }
        }

        return returnObject;
    }

    /// <summary>
    /// ワールドマップ詳細ボタン全ての表示非表示メソッド.
    /// </summary>
    /// <param name="sw">スイッチ.</param>
    public void SetActiveMapDetailButtonAll(bool sw)
    {
        var parentObject = this.worldMapUI.GetUIGameObject("Object_MapDetailData").transform;
        var count = parentObject.childCount;
        for (int i = 0; i < count; i++)
        {
            // Shows or hides each world's spot container as a whole, whatever world is loaded in
            // the dictionary.
            parentObject.GetChild(i).gameObject.SetActive(sw);
        }
    }

    /// <summary>
    /// ワールドマップ詳細ボタンの表示非表示メソッド.
    /// </summary>
    /// <param name="worldNo">ワールド番号.</param>
    /// <param name="sw">スイッチ.</param>
    public void SetActiveMapDetailButton(int worldNo, bool sw)
    {
        var parentObject = this.worldMapUI.GetUIGameObject("Object_MapDetailData").transform;
        var count = parentObject.childCount;
        if (worldNo > 0 && worldNo <= count)
        {
            // worldNo is 1-based as in GetWorldMapDetailButton; other values do nothing.
            parentObject.GetChild(worldNo - 1).gameObject.SetActive(sw);
        }
    }

    /// <summary>
    /// ワールドマップ詳細ボタンのラベルセットメソッド.
    /// </summary>
    /// <param name="spotNo">スポット番号.</param>
    /// <param name="text">テキスト.</param>
    public void SetLabelWorldMapDetailButton(int spotNo, string text)
    {
        if (spotNo >= 0 && this.worldMapDetailDict.Count > 0)
        {
            var objectName = "ibtn_NormalStage_" + spotNo;
            if (this.worldMapDetailDict.ContainsKey(objectName))
            {
                // Takes the first UILabel found on the button or its children, so a button holding
                // more than one label gets only that one changed.
                var label = this.worldMapDetailDict[objectName].GetComponentInChildren<UILabel>();
                if (label != null)
                {
                    label.text = text;
                }
            }
        }
    }

    /// <summary>
    /// ワールドマップ詳細ボタンの無効セットメソッド.
    /// </summary>
    /// <param name="spotNo">スポット番号.</param>
    /// <param name="sw">スイッチ.</param>
    public void DisableWorldMapDetailButton(int spotNo, bool sw)
    {
        if (spotNo >= 0 && this.worldMapDetailDict.Count > 0)
        {
            var objectName = "ibtn_NormalStage_" + spotNo;
            if (this.worldMapDetailDict.ContainsKey(objectName))
            {
                // true enables the spot; the lock sprite on the button's parent is then turned
                // off, and false shows it again.
                this.DisableButton(this.worldMapDetailDict[objectName], sw);
                // The lock sprite is searched beside the button, under its parent, not among its
                // own children.
                this.worldMapDetailDict[objectName].transform.parent.FindChild("LockIcon_Normal ( Sprite )").GetComponent<UISprite>().enabled = !sw;
            }
        }
    }

    /// <summary>
    /// ワールドマップボタンのフォーカスセットメソッド.
    /// </summary>
    /// <param name="spotNo">スポット番号.</param>
    public void SetSelectSpriteWorldMapDetailButton(int spotNo)
    {
        // Spot numbers start at 1 here, so 0, the reset value, never draws a mark.
        if (spotNo >= 1 && this.worldMapDetailDict.Count > 0)
        {
            var objectName = "ibtn_NormalStage_" + spotNo;
            var oldObjectName = "ibtn_NormalStage_" + this.selectedWorldDetailObjectNo;
            if (this.worldMapDetailDict.ContainsKey(oldObjectName) && spotNo != this.selectedWorldDetailObjectNo && this.worldMapDetailDict[oldObjectName].isEnabled)
            {
                // Spot buttons hold their mark in a child named sprite_choice, spelled in lower
                // case unlike the map buttons' sprite_Choice.
                this.worldMapDetailDict[oldObjectName].transform.FindChild("sprite_choice").gameObject.SetActive(false);
            }

            if (this.worldMapDetailDict.ContainsKey(objectName) && spotNo != this.selectedWorldDetailObjectNo && this.worldMapDetailDict[objectName].isEnabled)
            {
                this.worldMapDetailDict[objectName].transform.FindChild("sprite_choice").gameObject.SetActive(true);
                this.selectedWorldDetailObjectNo = spotNo;
            }
        }
    }

    /// <summary>
    /// ワールドマップ詳細ボタンのフォーカススプライトセットメソッド.
    /// </summary>
    private void ReSetSpriteWorldMapDetailButton()
    {
        foreach (var button in this.worldMapDetailDict.Values)
        {
            // The spot number is the text after the last underscore: "ibtn_NormalStage_4" gives
            // "4", so b is 4; a name whose suffix is not an integer makes Convert.ToInt32 throw.
            int b = System.Convert.ToInt32(button.name.Remove(0, button.name.LastIndexOf('_') + 1));
            string stageType = string.Empty;
            // The stage type is chosen by spot number: 1 to 3 and 5 to 7 are NormalStage, 4 is
            // MiddleBossStage, and 8 or above is BossStage; numbers below 1 also fall into
            // NormalStage.
            if (b < 4)
            {
                stageType = "NormalStage";
            }
            else if (b == 4)
            {
                stageType = "MiddleBossStage";
            }
            else if (b > 4 && b < 8)
            {
                stageType = "NormalStage";
            }
            else
            {
                stageType = "BossStage";
            }

            // The idle sprite and the sprite shown now are both set, so the look holds before and
            // after any hover change; for spot 8 both become "ibtn_BossStage_idle_hover".
            button.normalSprite = "ibtn_" + stageType + "_idle_hover";
            button.target.spriteName = "ibtn_" + stageType + "_idle_hover";
            // Resizes the widget to the new sprite's pixel size, since the stage sprites can
            // differ in size.
            button.target.MakePixelPerfect();
            // No spot of the reloaded world keeps an earlier selection mark.
            button.transform.FindChild("sprite_choice").gameObject.SetActive(false);
        }

        // Reset after the loop so that the next SetSelectSpriteWorldMapDetailButton call has no
        // old spot to clear.
        this.selectedWorldDetailObjectNo = 0;
    }

    /// <summary>
    /// ワールドボタンのベースを取得のメソッド.
    /// </summary>
    private void GetWorldListBase()
    {
        // The template is kept by reference and hidden; CreateWorldListButton clones it, and
        // GetWorldListDragPanel uses its parent.
        this.GetListButtonBase("Button_RegionList", ref this.worldListBaseObject);
    }

    /// <summary>
    /// ワールドリストボタンパネルのゲームオブジェクトのゲットメソッド.
    /// </summary>
    /// <returns>ワールドリストボタンパネル.</returns>
    public GameObject GetWorldListDragPanel()
    {
        // Null until Start has captured the template.
        return this.GetListButtonDragPanel(this.worldListBaseObject);
    }

    /// <summary>
    /// ワールドリストボタンのゲームオブジェクトのセットメソッド.
    /// </summary>
    public GameObject GetWorldListButtonObject(int worldNo)
    {
        // worldNo is the 1-based clone number given by CreateWorldListButton, not an index into
        // any other table.
        return this.GetListButtonObject(worldNo, GuiWorldMap.worldDefaultName, this.worldDict);
    }

    /// <summary>
    /// ワールドリストの表示非表示メソッド.
    /// </summary>
    /// <param name="sw">スイッチ.</param>
    public void SetActiveWorldListPanel(bool sw)
    {
        // Hides or shows the parent panel of the template, which also holds the clones, so all
        // world list buttons switch together.
        this.SetActiveListButtonPanel("Button_RegionList", sw);
    }

    /// <summary>
    /// ワールドボタンのフォーカスセットメソッド.
    /// </summary>
    /// <param name="worldNo">ワールドID.</param>
    /// <param name="sw">フラグ.</param>
    public void SetActiveWorldButtonFocus(int worldNo, bool sw)
    {
        // Only the first FocusIcon sprite of the button is switched; see SetListButtonFocus.
        this.SetListButtonFocus(worldNo, this.worldDict, GuiWorldMap.worldDefaultName, sw);
    }

    /// <summary>
    /// ワールドリストのラベルセットメソッド.
    /// </summary>
    /// <param name="worldNo">ワールドID.</param>
    /// <param name="enterLevel">入場レベル.</param>
    /// <param name="consumeEnergy">消費エネルギー.</param>
    /// <param name="limitLevel">制限レベル.</param>
    /// <param name="worldName">ワールドの名称.</param>
    public void SetLabelWorldListButton(int worldNo, string enterLevel, string consumeEnergy, string limitLevel, string worldName)
    {
        // Each string goes to the child label of the matching name; limitLevel fills
        // txt_ImpossibleMessage.
        this.SetLabelListButton(worldNo, enterLevel, consumeEnergy, limitLevel, worldName, GuiWorldMap.worldDefaultName, this.worldDict);
    }

    /// <summary>
    /// ワールドリストのラベルセットメソッド.
    /// </summary>
    /// <param name="worldNo">ワールドID.</param>
    public void SetLabelWorldListMulty(int worldNo)
    {
        // Shows the gold and exp bonus labels of one world list button from the running timers;
        // see SetLabelListButtonMulty.
        this.SetLabelListButtonMulty(worldNo, this.worldDict, GuiWorldMap.worldDefaultName);
    }

    /// <summary>
    /// ワールドリストのテーブルインデックスセットメソッド.
    /// </summary>
    /// <param name="worldNo">ワールドNO.</param>
    /// <param name="tableIndex">テーブルインデックス.</param>
    public void SetWorldListTableIndex(int worldNo, int tableIndex)
    {
        // Stores tableIndex in the button's WorldMapDataSet component, which must be present on
        // every clone.
        this.SetListButtonTableIndex(worldNo, tableIndex, this.worldDict, GuiWorldMap.worldDefaultName);
    }

    /// <summary>
    /// ワールドリストボタンのマークセットメソッド.
    /// </summary>
    /// <param name="worldNo">ワールドNO.</param>
    public void SetMarkWorldListButton(int worldNo, OpenData.OpenTypes state)
    {
        // Only sprites on active objects are collected here, as GetComponentsInChildren is called
        // without includeInactive.
        if (this.worldDict.Count > 0)
        {
            string objectName = GuiWorldMap.worldDefaultName + worldNo;
            if (this.worldDict.ContainsKey(objectName))
            {
                this.SetMarkButton(this.worldDict[objectName].GetComponentsInChildren<UISprite>(), state);
            }
        }
    }

    /// <summary>
    /// ワールドリストボタンの生成.
    /// </summary>
    /// <param name="count">生成ボタンの個数.</param>
    public void CreateWorldListButton(int count)
    {
        // Rebuilds the list: existing world buttons are destroyed first, then count clones are
        // numbered 1..count.
        this.CreateListButton(count, this.worldListBaseObject, GuiWorldMap.worldDefaultName, this.worldDict);
    }

    /// <summary>
    /// ワールドリストボタンの無効化メソッド.
    /// </summary>
    /// <param name="worldNo">ワールドID.</param>
    /// <param name="sw">スイッチ.</param>
    public void DisableWorldListButton(int worldNo, bool sw)
    {
        // true enables and false disables, and the lock sprite is left as it is.
        this.DisableListButton(worldNo, sw, this.worldDict, GuiWorldMap.worldDefaultName);
    }

    /// <summary>
    /// ワールドリストボタンのロック解除メソッド.
    /// </summary>
    /// <param name="worldNo">ワールドNO.</param>
    /// <param name="sw">スイッチ.</param>
    public void LockWorldListButton(int worldNo, bool sw, bool isBoss)
    {
        if (this.worldDict.Count > 0)
        {   
            string objectName = GuiWorldMap.worldDefaultName + worldNo;
            if (this.worldDict.ContainsKey(objectName))
            {
                // The button is enabled when sw is true, while the lock sprite is shown when sw is
                // false, so the two always end opposite.
                this.DisableListButton(worldNo, sw, this.worldDict, GuiWorldMap.worldDefaultName);
                // The expression passes !sw: a locked entry (sw false) gets a visible lock icon,
                // chosen by isBoss.
                this.SetLockSpriteListButton(this.worldDict[objectName].GetComponentsInChildren<UISprite>(true), !sw ? true : false, isBoss);
            }
        }
    }

    /// <summary>
    /// ワールドリストボタンのレベル制限解除メソッド.
    /// </summary>
    /// <param name="spotNo">ワールドNO.</param>
    public void LevelLimitWorldListButton(int spotNo)
    {
        // Turns the entry into its disabled look and hides its clear and new marks; see
        // LevelLimitListButton.
        this.LevelLimitListButton(spotNo, this.worldDict, GuiWorldMap.worldDefaultName);
    }
    
    /// <summary>
    /// ワールドリストボタンの解体メソッド.
    /// </summary>
    public void DestoryWorldListButton()
    {
        // Destroys every cloned world button; the hidden template is never in the dictionary, so
        // it survives.
        this.DestoryListButton(this.worldDict);
    }

    /// <summary>
    /// エリアボタンのベースを取得のメソッド.
    /// </summary>
    private void GetAreaListBase()
    {
        // Same capture as GetWorldListBase, for the template named Button_MissionList.
        this.GetListButtonBase("Button_MissionList", ref this.areaListBaseObject);
    }

    /// <summary>
    /// エリアリストボタンパネルのゲームオブジェクトのゲットメソッド.
    /// </summary>
    /// <returns>エリアリストボタンパネル.</returns>
    public GameObject GetAreaListDragPanel()
    {
        return this.GetListButtonDragPanel(this.areaListBaseObject);
    }

    /// <summary>
    /// エリアリストボタンのゲームオブジェクトのセットメソッド.
    /// </summary>
    public GameObject GetAreaListButtonObject(int spotNo)
    {
        // spotNo is the 1-based clone number from CreateAreaListButton.
        return this.GetListButtonObject(spotNo, GuiWorldMap.areaDefaultName, this.areaDict);
    }

    /// <summary>
    /// エリアリストの表示非表示メソッド.
    /// </summary>
    /// <param name="sw">スイッチ.</param>
    public void SetActiveAreaListPanel(bool sw)
    {
        this.SetActiveListButtonPanel("Button_MissionList", sw);
    }

    /// <summary>
    /// エリアリストのラベルセットメソッド.
    /// </summary>
    /// <param name="spotNo">エリアID.</param>
    /// <param name="enterLevel">入場レベル.</param>
    /// <param name="consumeEnergy">消費エネルギー.</param>
    /// <param name="limitLevel">制限レベル.</param>
    /// <param name="worldName">ワールドの名称.</param>
    public void SetLabelAreaListButton(int spotNo, string enterLevel, string consumeEnergy, string limitLevel, string worldName)
    {
        // Same label routing as the world list, applied to the area clone "ibtn_missionButton_"
        // plus spotNo.
        this.SetLabelListButton(spotNo, enterLevel, consumeEnergy, limitLevel, worldName, GuiWorldMap.areaDefaultName, this.areaDict);
    }

    /// <summary>
    /// エリアリストのラベルセットメソッド.
    /// </summary>
    /// <param name="spotNo">エリアID.</param>
    public void SetLabelAreaListMulty(int spotNo)
    {
        this.SetLabelListButtonMulty(spotNo, this.areaDict, GuiWorldMap.areaDefaultName);
    }

    /// <summary>
    /// エリアリストのテーブルインデックスセットメソッド.
    /// </summary>
    /// <param name="spotNo">スポット番号.</param>
    /// <param name="tableIndex">テーブルインデックス.</param>
    public void SetAreaListTableIndex(int spotNo, int tableIndex)
    {
        // Needs a WorldMapDataSet component on the clone, as for the world list.
        this.SetListButtonTableIndex(spotNo, tableIndex, this.areaDict, GuiWorldMap.areaDefaultName);
    }

    /// <summary>
    /// エリアリストボタンのマークセットメソッド.
    /// </summary>
    /// <param name="spotNo">スポット番号.</param>
    public void SetMarkAreaListButton(int spotNo, OpenData.OpenTypes state)
    {
        if (this.areaDict.Count > 0)
        {
            string objectName = GuiWorldMap.areaDefaultName + spotNo;
            if (this.areaDict.ContainsKey(objectName))
            {
                // Hides or shows the clear and new icons by state; see SetMarkButton.
                this.SetMarkButton(this.areaDict[objectName].GetComponentsInChildren<UISprite>(), state);
            }
        }
    }

    /// <summary>
    /// エリアリストボタンの生成.
    /// </summary>
    /// <param name="count">生成ボタンの個数.</param>
    public void CreateAreaListButton(int count)
    {
        // Any earlier area buttons are destroyed and the touch panel is resized to the new count.
        this.CreateListButton(count, this.areaListBaseObject, GuiWorldMap.areaDefaultName, this.areaDict);
    }

    /// <summary>
    /// エリアリストボタンの無効化メソッド.
    /// </summary>
    /// <param name="spotNo">スポット番号.</param>
    /// <param name="sw">スイッチ.</param>
    public void DisableAreaListButton(int spotNo, bool sw)
    {
        this.DisableListButton(spotNo, sw, this.areaDict, GuiWorldMap.areaDefaultName);
    }

    /// <summary>
    /// エリアリストボタンのロック解除メソッド.
    /// </summary>
    /// <param name="spotNo">スポット番号.</param>
    /// <param name="sw">スイッチ.</param>
    public void LockAreaListButton(int spotNo, bool sw, bool isBoss)
    {
        if (this.areaDict.Count > 0)
        {
            string objectName = GuiWorldMap.areaDefaultName + spotNo;
            if (this.areaDict.ContainsKey(objectName))
            {
                // Same pairing as LockWorldListButton: enabled with sw, lock shown with !sw.
                this.DisableListButton(spotNo, sw, this.areaDict, GuiWorldMap.areaDefaultName);
                this.SetLockSpriteListButton(this.areaDict[objectName].GetComponentsInChildren<UISprite>(true), !sw ? true : false, isBoss);
            }
        }
    }

    /// <summary>
    /// エリアリストボタンのボス装飾メソッド.
    /// </summary>
    /// <param name="spotNo">スポット番号.</param>
    /// <param name="isBoss">ボスフラグ.</param>
    public void BossAreaListButton(int spotNo, bool isBoss)
    {
        if (this.areaDict.Count > 0)
        {
            string objectName = GuiWorldMap.areaDefaultName + spotNo;
            if (this.areaDict.ContainsKey(objectName))
            {
                var button = this.areaDict[objectName];
                // Idle, hover and pressed sprites are all switched together, and the current
                // sprite too, so the change shows at once and survives state changes.
                button.normalSprite = isBoss ? "ibtn_Boss_idle_hover" : "ibtn_Menu_idle_hover";
                button.hoverSprite = isBoss ? "ibtn_Boss_idle_hover" : "ibtn_Menu_idle_hover";
                button.pressedSprite = isBoss ? "ibtn_Boss_pressed" : "ibtn_Menu_pressed";
                button.target.spriteName = isBoss ? "ibtn_Boss_idle_hover" : "ibtn_Menu_idle_hover";
                button.target.MakePixelPerfect();
                // The name label is tinted to match: boss entries get (1, 0.8, 0) and others (1,
                // 0.843, 0.6) in RGB from 0 to 1.
                var color = isBoss ? new Color(1f, 0.8f, 0f) : new Color(1f, 0.843f, 0.6f);
                // The label path is relative to the button: child ibtn_txt, then its child
                // txt_Name.
                button.transform.FindChild("ibtn_txt/txt_Name").GetComponent<UILabel>().color = color;
            }
        }
    }

    /// <summary>
    /// エリアリストボタンの表示非表示メソッド.
    /// </summary>
    /// <param name="spotNo">スポット番号.</param>
    /// <param name="sw">スイッチ.</param>
    public void HideAreaListButton(int spotNo, bool sw, bool isBoss)
    {
        if (this.areaDict.Count > 0)
        {
            string objectName = GuiWorldMap.areaDefaultName + spotNo;
            if (this.areaDict.ContainsKey(objectName))
            {
                // The lock sprite is set before the button is deactivated; a hidden entry (sw
                // false) keeps a visible lock inside it for when it is shown again.
                this.SetLockSpriteListButton(this.areaDict[objectName].GetComponentsInChildren<UISprite>(true), !sw ? true : false, isBoss);
	            // Deactivates the whole clone, so an inactive entry is also skipped by
	            // GetComponentsInChildren calls that do not include inactive objects.
	            this.areaDict[objectName].gameObject.SetActive(sw);
            }
        }
    }

    /// <summary>
    /// エリアリストボタンの解体メソッド.
    /// </summary>
    public void DestoryAreaListButton()
    {
        // Only the clones are destroyed; the area template stays hidden for the next
        // CreateAreaListButton.
        this.DestoryListButton(this.areaDict);
    }

    /// <summary>
    /// レベルボタンのベースを取得のメソッド.
    /// </summary>
    private void GetLevelListBase()
    {
        // Same capture as the world and area bases, for Button_LevelList.
        this.GetListButtonBase("Button_LevelList", ref this.levelListBaseObject);
    }

    /// <summary>
    /// レベルリストボタンパネルのゲームオブジェクトのゲットメソッド.
    /// </summary>
    /// <returns>レベルリストボタンパネル.</returns>
    public GameObject GetLevelListDragPanel()
    {
        return this.GetListButtonDragPanel(this.levelListBaseObject);
    }

    /// <summary>
    /// レベルリストボタンのゲームオブジェクトのセットメソッド.
    /// </summary>
    public GameObject GetLevelListButtonObject(int levelNo)
    {
        // levelNo is the 1-based clone number from CreateLevelListButton.
        return this.GetListButtonObject(levelNo, GuiWorldMap.levelDefaultName, this.levelDict);
    }

    /// <summary>
    /// レベルリストの表示非表示メソッド.
    /// </summary>
    /// <param name="sw">スイッチ.</param>
    public void SetActiveLevelListPanel(bool sw)
    {
        // Switches the level list panel as a whole; Start hides it.
        this.SetActiveListButtonPanel("Button_LevelList", sw);
    }

    /// <summary>
    /// レベルリストのラベルセットメソッド.
    /// </summary>
    /// <param name="levelNo">レベルID.</param>
    /// <param name="enterLevel">入場レベル.</param>
    /// <param name="consumeEnergy">消費エネルギー.</param>
    /// <param name="worldName">フィールドの名称.</param>
    /// <param name="viewStep">表示ステップ.</param>
    public void SetLabelLevelListButton(int levelNo, string enterLevel, string consumeEnergy, string worldName, int viewStep)
    {
        // viewStep picks a colour tag around the name: 1 cyan, 2 yellow, 3 red; any other value
        // leaves the name plain, so "Cave" with step 2 becomes "[ffcc00]Cave[-]".
        if (viewStep == 1)
        {
            // Super : 水色.
            worldName = "[00f0ff]" + worldName + "[-]";
        }
        else if (viewStep == 2)
        {
            // Hyper : 黄色.
            worldName = "[ffcc00]" + worldName + "[-]";
        }
        else if (viewStep == 3)
        {
            // God : 赤色.
            worldName = "[ff4646]" + worldName + "[-]";
        }

        // Level entries pass an empty limit text, so their txt_ImpossibleMessage label is always
        // cleared.
        this.SetLabelListButton(levelNo, enterLevel, consumeEnergy, string.Empty, worldName, GuiWorldMap.levelDefaultName, this.levelDict);
    }

    /// <summary>
    /// レベルリストのラベルセットメソッド.
    /// </summary>
    /// <param name="levelNo">レベルID.</param>
    public void SetLabelLevelListMulty(int levelNo)
    {
        this.SetLabelListButtonMulty(levelNo, this.levelDict, GuiWorldMap.levelDefaultName);
    }

    /// <summary>
    /// レベルリストのラベルセットメソッド.
    /// </summary>
    /// <param name="levelNo">レベルID.</param>
    /// <param name="elementSet">属性配列.</param>
    public void SetLevelListAttributeMark(int levelNo, List<int> elementSet)
    {
        // Four flags in the order water, fire, land, wind, matching the parameter order of
        // SetListButtonAttributeMark.
        List<bool> elementList = new List<bool> { false, false, false, false };
        foreach (int set in elementSet)
        {
            // Values 1 to 4 set flags 0 to 3; other values are ignored and repeats do nothing, so
            // {2, 4, 4} shows only the fire and wind marks.
            switch (set)
            {
                case 1: elementList[0] = true; break;
                case 2: elementList[1] = true; break;
                case 3: elementList[2] = true; break;
                case 4: elementList[3] = true; break;
            }
        }

        // Every call sets all four marks, so a mark missing from elementSet is turned off, not
        // left as before.
        this.SetListButtonAttributeMark(levelNo, this.levelDict, GuiWorldMap.levelDefaultName, elementList[0], elementList[1], elementList[2], elementList[3]);
    }

    /// <summary>
    /// レベルリストのテーブルインデックスセットメソッド.
    /// </summary>
    /// <param name="levelNo">レベルID.</param>
    /// <param name="tableIndex">テーブルインデックス.</param>
    public void SetLevelListTableIndex(int levelNo, int tableIndex)
    {
        // Stores the table index on the level clone's WorldMapDataSet component.
        this.SetListButtonTableIndex(levelNo, tableIndex, this.levelDict, GuiWorldMap.levelDefaultName);
    }

    /// <summary>
    /// レベルリストボタンのマークセットメソッド.
    /// </summary>
    /// <param name="levelNo">レベルID.</param>
    public void SetMarkLevelListButton(int levelNo, OpenData.OpenTypes state)
    {
        if (this.levelDict.Count > 0)
        {
            string objectName = GuiWorldMap.levelDefaultName + levelNo;
            if (this.levelDict.ContainsKey(objectName))
            {
                // Same icon rule as the world and area lists; see SetMarkButton.
                this.SetMarkButton(this.levelDict[objectName].GetComponentsInChildren<UISprite>(), state);
            }
        }
    }

    /// <summary>
    /// レベルリストボタンの生成.
    /// </summary>
    /// <param name="count">生成ボタンの個数.</param>
    public void CreateLevelListButton(int count)
    {
        // Level clones use the same layout as the world and area lists.
        this.CreateListButton(count, this.levelListBaseObject, GuiWorldMap.levelDefaultName, this.levelDict);
    }

    /// <summary>
    /// レベルリストボタンの無効化メソッド.
    /// </summary>
    /// <param name="levelNo">レベル番号.</param>
    /// <param name="sw">スイッチ.</param>
    public void DisableLevelListButton(int levelNo, bool sw)
    {
        // Changes only the enabled state; LockLevelListButton also switches the lock sprite.
        this.DisableListButton(levelNo, sw, this.levelDict, GuiWorldMap.levelDefaultName);
    }

    /// <summary>
    /// レベルリストボタンのロック解除メソッド.
    /// </summary>
    /// <param name="levelNo">レベルID.</param>
    /// <param name="sw">スイッチ.</param>
    public void LockLevelListButton(int levelNo, bool sw, bool isBoss)
    {
        if (this.levelDict.Count > 0)
        {
            string objectName = GuiWorldMap.levelDefaultName + levelNo;
            if (this.levelDict.ContainsKey(objectName))
            {
                // The level entry follows the same enable and lock pairing as the world and area
                // lists.
                this.DisableListButton(levelNo, sw, this.levelDict, GuiWorldMap.levelDefaultName);
                this.SetLockSpriteListButton(this.levelDict[objectName].GetComponentsInChildren<UISprite>(true), !sw ? true : false, isBoss);
            }
        }
    }

    /// <summary>
    /// レベルリストボタンの解体メソッド.
    /// </summary>
    public void DestoryLevelListButton()
    {
        // After this call the level dictionary is empty, so every level method does nothing until
        // CreateLevelListButton runs again.
        this.DestoryListButton(this.levelDict);
    }

    /// <summary>
    /// ハイドプレインの表示非表示メソッド.
    /// </summary>
    /// <param name="sw">スイッチ.</param>
    public void SetActiveHidePlane(bool sw)
    {
        // The cover texture is found by name each time; Start hides it.
        this.worldMapUI.GetUIGameObject("Texture_HidePlane").SetActive(sw);
    }

    /// <summary>
    /// マークセットメソッド.
    /// </summary>
    /// <param name="components">コンポーネント.</param>
    /// <param name="state">State.</param>
    private void SetMarkButton(UISprite[] components, OpenData.OpenTypes state)
    {
        // Only the sprites named ClearIcon and NewIcon are switched; all others in the array are
        // left alone.
        foreach (var component in components)
        {
            // The clear icon is shown only for the Clear state; Playing, New and every other state
            // hide it.
            if (component.name.Equals("ClearIcon ( Sprite )"))
            {
                if (state == OpenData.OpenTypes.Playing)
                {
                    component.gameObject.SetActive(false);
                }
                else if (state == OpenData.OpenTypes.Clear)
                {
                    component.gameObject.SetActive(true);
                }
                else if (state == OpenData.OpenTypes.New)
                {
                    component.gameObject.SetActive(false);
                }
                else
                {
                    component.gameObject.SetActive(false);
                }
            }
            else if (component.name.Equals("NewIcon ( Sprite )"))
            {
                // The new icon is shown only for the New state; every other state hides it, so at
                // most one of the two icons is visible.
                if (state == OpenData.OpenTypes.Playing)
                {
                    component.gameObject.SetActive(false);
                }
                else if (state == OpenData.OpenTypes.Clear)
                {
                    component.gameObject.SetActive(false);
                }
                else if (state == OpenData.OpenTypes.New)
                {
                    component.gameObject.SetActive(true);
                }
                else
                {
                    component.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 無効セットメソッド.
    /// </summary>
    /// <param name="button">ボタン.</param>
    /// <param name="sw">スイッチ.</param>
    private void DisableButton(UIImageButton button, bool sw)
    {
        // sw is the enabled value itself: true enables the button.
        button.isEnabled = sw;
        var component = button.GetComponent<UIButtonLabelColor>();
        if (component != null)
        {
            // The label colour helper is optional; when present it is told the same value, so the
            // label colours follow the button's state.
            component.OnDisableColorAll(sw);
        }
    }

    /// <summary>
    /// リストボタンのベースを取得のメソッド.
    /// </summary>
    private void GetListButtonBase(string objectName, ref GameObject baseObject)
    {
        // The template is found by its button name, and its GameObject is stored through ref into
        // the field given by the caller.
        baseObject = this.worldMapUI.GetImageButton(objectName).gameObject;
        // Hidden so the template itself is never shown; only its clones, activated in
        // CreateListButton, appear.
        this.worldMapUI.GetImageButton(objectName).gameObject.SetActive(false);
    }

    /// <summary>
    /// リストボタンパネルのゲームオブジェクトのゲットメソッド.
    /// </summary>
    /// <returns>リストボタンパネル.</returns>
    private GameObject GetListButtonDragPanel(GameObject baseObject)
    {
        if (baseObject != null)
        {
            // The parent of a template is the panel its clones go under; null comes back before
            // Start has captured the template.
            return baseObject.transform.parent.gameObject;
        }

        return null;
    }

    /// <summary>
    /// リストボタンのゲームオブジェクトのゲットメソッド.
    /// </summary>
    private GameObject GetListButtonObject(int number, string baseButtonString, Dictionary<string, UIImageButton> buttonDict)
    {
        var returnObject = default(GameObject);
        if (buttonDict.Count > 0)
        {
            // The key is the prefix plus the number, so number 2 with the level prefix looks up
            // "ibtn_levelButton_2".
            string objectName = baseButtonString + number;
            if (buttonDict.ContainsKey(objectName))
            {
                returnObject = buttonDict[objectName].gameObject;
            }
        }

        return returnObject;
    }

    /// <summary>
    /// リストボタンの表示非表示メソッド.
    /// </summary>
    /// <param name="sw">スイッチ.</param>
    private void SetActiveListButtonPanel(string objectName, bool sw)
    {
        // Looks up the template by name and switches its parent, which holds the template and
        // every clone.
        this.worldMapUI.GetImageButton(objectName).transform.parent.gameObject.SetActive(sw);
    }

    /// <summary>
    /// リストボタンのラベルセットメソッド.
    /// </summary>
    private void SetLabelListButton(int number, string enterLevel, string consumeEnergy, string limitLevel, string worldName, string baseButtonName, Dictionary<string, UIImageButton> buttonDict)
    {
        if (buttonDict.Count > 0)
        {
            string objectName = baseButtonName + number;
            if (buttonDict.ContainsKey(objectName))
            {
                var labels = buttonDict[objectName].GetComponentsInChildren<UILabel>();
                // Labels are matched by exact child name; a button may lack any of the four, and
                // those values are then dropped.
                foreach (var label in labels)
                {
                    if (label.name.Equals("txt_EnterLevel"))
                    {
                        label.text = enterLevel;
                    }
                    else if (label.name.Equals("txt_Name"))
                    {
                        label.text = worldName;
                    }
                    else if (label.name.Equals("txt_UseEnergy"))
                    {
                        label.text = consumeEnergy;
                    }
                    else if (label.name.Equals("txt_ImpossibleMessage"))
                    {
                        label.text = limitLevel;
                    }
                }
            }
        }
    }

    /// <summary>
    /// リストボタンのラベルセットメソッド.
    /// </summary>
    private void SetLabelListButtonMulty(int number, Dictionary<string, UIImageButton> buttonDict, string baseButtonName)
    {
        // These stay null unless found below, and the bonus display is only changed when all three
        // are found.
        var gold = default(UISprite);
        var goldLabel = default(UILabel);
        var expLabel = default(UILabel);
        if (buttonDict.Count > 0)
        {
            string objectName = baseButtonName + number;
            if (buttonDict.ContainsKey(objectName))
            {
                var sprites = buttonDict[objectName].GetComponentsInChildren<UISprite>();
                foreach (var sprite in sprites)
                {
                    // Only the first Goldicon sprite is used; searching stops there.
                    if (sprite.name.Equals("Goldicon ( Sprite )"))
                    {
                        gold = sprite;
                        break;
                    }
                }

                var labels = buttonDict[objectName].GetComponentsInChildren<UILabel>();
                foreach (var label in labels)
                {
                    if (label.name.Equals("txt_Gold"))
                    {
                        goldLabel = label;
                    }
                    else if (label.name.Equals("txt_Exp"))
                    {
                        expLabel = label;
                    }
                }

                // Nothing is changed when a widget is missing or the global timer singleton is not
                // present.
                if (gold != null && goldLabel != null && expLabel != null && MonoSingleton<UIGlobalTimer>.Verify())
                {
                    // Shop buffs are looked up in the timer under BuffItemPrefix plus the buff
                    // type name, and event boosts under fixed keys.
                    var goldBuff = MonoSingleton<UIGlobalTimer>.Instant.BuffItemPrefix + ShopBuff.Types.GoldUp.ToString();
                    var expBuff = MonoSingleton<UIGlobalTimer>.Instant.BuffItemPrefix + ShopBuff.Types.ExpUp.ToString();
                    var expEvent = "EventExpBoost";
                    var goldEvent = "EventGoldBoost";
                    var goldFlag = MonoSingleton<UIGlobalTimer>.Instant.IsPlaying(goldBuff) || MonoSingleton<UIGlobalTimer>.Instant.IsPlaying(goldEvent);
                    var expFlag = MonoSingleton<UIGlobalTimer>.Instant.IsPlaying(expBuff) || MonoSingleton<UIGlobalTimer>.Instant.IsPlaying(expEvent);
                    // The shop percentage is taken from the first buff of the shop item at index
                    // 106 for gold and index 105 for exp, and is 0 when that timer is not playing.
                    var goldBuffParam = MonoSingleton<UIGlobalTimer>.Instant.IsPlaying(goldBuff) ? ScriptSingleton<ShopCatalog>.Instant.GetShopItemByIndex(106).buffList[0].percentage : 0;
                    var expBuffParam = MonoSingleton<UIGlobalTimer>.Instant.IsPlaying(expBuff) ? ScriptSingleton<ShopCatalog>.Instant.GetShopItemByIndex(105).buffList[0].percentage : 0;
                    // Event percentages come from the session data and are 0 when the event timer
                    // is not playing.
                    var goldEventParam = MonoSingleton<UIGlobalTimer>.Instant.IsPlaying(goldEvent) ? MonoSingleton<NetworkSession>.Instant.Data.EventGoldBooster : 0;
                    var expEventParam = MonoSingleton<UIGlobalTimer>.Instant.IsPlaying(expEvent) ? MonoSingleton<NetworkSession>.Instant.Data.EventExpBooster : 0;
                    var goldTotalParam = goldEventParam + goldBuffParam;
                    var expTotalParam = expEventParam + expBuffParam;
					// When both the shop buff and the event are running, 100 is taken off the sum:
					// a 150 buff and a 200 event give 350 - 100 = 250 shown as "Exp 250%".
					if (expBuffParam > 0 && expEventParam > 0)
					{
						expTotalParam -= 100;
					}
					// Same rule for gold: with a shop buff of 150 and an event of 200, the label
					// shows "350 - 100", that is "250%".
					if (goldBuffParam > 0 && goldEventParam > 0)
					{
						goldTotalParam -= 100;
					}

                    // Exp only: the gold icon and label are hidden and the exp label moves to x =
                    // -115, where the gold block would be.
                    if (!goldFlag && expFlag)
                    {
                        //// Exp.
                        gold.enabled = false;
                        goldLabel.enabled = false;
                        // Position is set each time because the both-bonus case moves the label to
                        // x = -15.
                        expLabel.transform.localPosition = new Vector3(-115, 41, 0);
                        expLabel.enabled = true;
                        expLabel.text = "Exp " + expTotalParam + "%";
                    }
                    else if (goldFlag && !expFlag)
                    {
                        //// Gold.
                        gold.enabled = true;
                        goldLabel.enabled = true;
                        goldLabel.text = goldTotalParam + "%";
                        expLabel.enabled = false;
                    }
                    else if (goldFlag && expFlag)
                    {
                        //// Both.
                        gold.enabled = true;
                        goldLabel.enabled = true;
                        goldLabel.text = goldTotalParam + "%";
                        expLabel.transform.localPosition = new Vector3(-15, 41, 0);
                        expLabel.enabled = true;
                        expLabel.text = "Exp " + expTotalParam + "%";
                    }
                    else
                    {
                        //// None.
                        gold.enabled = false;
                        goldLabel.enabled = false;
                        expLabel.enabled = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// リストボタンの属性マークセットメソッド.
    /// </summary>
    private void SetListButtonAttributeMark(int number, Dictionary<string, UIImageButton> buttonDict, string baseButtonName, bool water, bool fire, bool land, bool wind)
    {
        if (buttonDict.Count > 0)
        {
            string objectName = baseButtonName + number;
            if (buttonDict.ContainsKey(objectName))
            {
                var sprites = buttonDict[objectName].GetComponentsInChildren<UISprite>();
                foreach (var sprite in sprites)
                {
                    // Sprites are matched by exact name and each gets its own flag; unnamed
                    // sprites are left alone.
                    if (sprite.name.Equals("Water ( Sprite )"))
                    {
                        sprite.enabled = water;
                    }
                    else if (sprite.name.Equals("Wind ( Sprite )"))
                    {
                        sprite.enabled = wind;
                    }
                    else if (sprite.name.Equals("Land ( Sprite )"))
                    {
                        sprite.enabled = land;
                    }
                    else if (sprite.name.Equals("Fire ( Sprite )"))
                    {
                        sprite.enabled = fire;
                    }
                }
            }
        }
    }

    /// <summary>
    /// リストボタンのフォーカスセットメソッド.
    /// </summary>
    private void SetListButtonFocus(int number, Dictionary<string, UIImageButton> buttonDict, string baseButtonName, bool sw)
    {
        if (buttonDict.Count > 0)
        {
            string objectName = baseButtonName + number;
            if (buttonDict.ContainsKey(objectName))
            {
                var sprites = buttonDict[objectName].GetComponentsInChildren<UISprite>();
                foreach (var sprite in sprites)
                {
                    // Only the first FocusIcon found is switched, and searching stops there.
                    if (sprite.name.Equals("FocusIcon ( Sprite )"))
                    {
                        sprite.enabled = sw;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// ロックスプライトセットメソッド.
    /// </summary>
    private void SetLockSpriteListButton(UISprite[] components, bool sw, bool isBoss)
    {
        foreach (var component in components)
        {
            // Only the first LockIcon sprite is handled; searching stops after it.
            if (component.name.Equals("LockIcon ( Sprite )"))
            {
                // The sprite name is changed only when showing the lock; hiding it keeps the last
                // name.
                if (sw && isBoss)
                {
                    component.spriteName = "BtnLockBoss";
                }
                else if (sw && !isBoss)
                {
                    component.spriteName = "BtnLockNormal";
                }

                // The lock icon's whole GameObject is switched, so it must be collected with
                // inactive objects included to be shown again, as all callers do.
                component.gameObject.SetActive(sw);
                break;
            }
        }
    }

    /// <summary>
    /// リストボタンの無効化メソッド.
    /// </summary>
    private void DisableListButton(int number, bool sw, Dictionary<string, UIImageButton> buttonDict, string baseButtonName)
    {
        if (buttonDict.Count > 0)
        {
            string objectName = baseButtonName + number;
            if (buttonDict.ContainsKey(objectName))
            {
                // Same key rule as the other list helpers; unknown numbers do nothing.
                this.DisableButton(buttonDict[objectName], sw);
            }
        }
    }

    /// <summary>
    /// レベル制限解除メソッド.
    /// </summary>
    /// <param name="number">ID.</param>
    /// <param name="buttonDict">ディクショナリ.</param>
    /// <param name="baseButtonName">ボタンの名称.</param>
    private void LevelLimitListButton(int number, Dictionary<string, UIImageButton> buttonDict, string baseButtonName)
    {
        if (buttonDict.Count > 0)
        {
            string objectName = baseButtonName + number;
            if (buttonDict.ContainsKey(objectName))
            {
                // All three button states and the current sprite get the disabled image, so hover
                // and press no longer change it.
                buttonDict[objectName].normalSprite = "ibtn_Menu_disable";
                buttonDict[objectName].hoverSprite = "ibtn_Menu_disable";
                buttonDict[objectName].pressedSprite = "ibtn_Menu_disable";
                buttonDict[objectName].target.spriteName = "ibtn_Menu_disable";
                var componentLabelColor = buttonDict[objectName].GetComponent<UIButtonLabelColor>();
                if (componentLabelColor != null)
                {
                    // The label colour helper is set once with false and then turned off, so its
                    // colours stay as set now.
                    componentLabelColor.OnDisableColor(false);
                    componentLabelColor.enabled = false;
                }

                // Inactive sprites are included so that icons already hidden are reached too; the
                // Close state hides both the clear and the new icon.
                this.SetMarkButton(buttonDict[objectName].GetComponentsInChildren<UISprite>(true), OpenData.OpenTypes.Close);
            }
        }
    }

    /// <summary>
    /// リストボタンの生成.
    /// </summary>
    /// <param name="count">生成ボタンの個数.</param>
    private void CreateListButton(int count, GameObject baseObject, string buttonName, Dictionary<string, UIImageButton> buttonDict)
    {
        // Earlier clones are destroyed and the dictionary emptied first, so the numbered keys
        // added below cannot collide with old ones.
        this.DestoryListButton(buttonDict);
        // The touch panel beside the buttons is sized to the list: with count 3 it moves to (-200,
        // -165, 0) and scales to (410, 360, 1).
        var alpha = GlobalUtility.FindTransformByName(baseObject.transform.parent, "AlphaTouchPanel");
        alpha.localPosition = new Vector3(-200, count * -55, 0.0f);
        alpha.localScale = new Vector3(410, count * 120, 1);
        for (int i = 0; i < count; i++)
        {
            // Each clone is made from the template under the same parent, so it shares the panel
            // that SetActiveListButtonPanel switches.
            var clone = AssetObject.CreateGameObject(baseObject, baseObject.transform.parent, true, Vector3.one);
            // Clones stack down 120 units apart: number 1 at y = 0, number 2 at -120, number 3 at
            // -240.
            clone.transform.localPosition = new Vector3(-215, 0.0f + i * -120, -8.0f);
            // The name gets the same 1-based key used in the dictionary, so scene lookups by name
            // and dictionary lookups agree.
            clone.name = buttonName + (i + 1);
            // Needed because the template was hidden in GetListButtonBase and clones start from
            // its state.
            clone.SetActive(true);
            // The clone must carry a UIImageButton, since that component is what every list method
            // reads.
            buttonDict.Add(buttonName + (i + 1), clone.GetComponent<UIImageButton>());
        }
    }

    /// <summary>
    /// リストボタンの解体メソッド.
    /// </summary>
    private void DestoryListButton(Dictionary<string, UIImageButton> buttonDict)
    {
        foreach (var button in buttonDict.Values)
        {
            // Unity destroys the object at the end of the frame, but the dictionary is cleared at
            // once, so lookups miss it straight away.
            DestroyObject(button.gameObject);
        }

        buttonDict.Clear();
    }

    /// <summary>
    /// リストボタンのテーブルインデックスセットメソッド.
    /// </summary>
    /// <param name="number">番号.</param>
    /// <param name="tableIndex">テーブルインデックス.</param>
    private void SetListButtonTableIndex(int number, int tableIndex, Dictionary<string, UIImageButton> buttonDict, string baseButtonName)
    {
        if (buttonDict.Count > 0)
        {
            string objectName = baseButtonName + number;
            if (buttonDict.ContainsKey(objectName))
            {
                // GetComponent returns null when the clone has no WorldMapDataSet, and the call
                // would then throw.
                buttonDict[objectName].GetComponent<WorldMapDataSet>().SetTableIndex(tableIndex);
            }
        }
    }
}
