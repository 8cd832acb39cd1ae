/*
 * Runs the character select screen and the character create screen. Awake finds scene objects by
 * name, loads sprites from Resources and wires the button listeners. Start hides the panels,
 * registers dispatcher callbacks and asks the server for the account's characters. Each reply
 * arrives as a named event, and its handler redraws up to four slots from
 * GameSettings.humInfoList. humIdx is the highlighted slot, shared by delete, rename, the ban
 * countdown and login; jobType is set by the job buttons and read when a create request is built.
 * Update calls the dispatcher's OnTick on a throttled interval.
 */
using UnityEngine;
using System.Collections.Generic;
using Components.Entities;
using UnityEngine.UI;
using System;
using Components.Enumerations;
using DG.Tweening;

/// <summary>
/// FindGameObject overwrites most Inspector-assigned fields with scene lookups, so the scene object
/// names matter more than the Inspector wiring.
/// </summary>
public class GameSelCharactorControl : MonoBehaviour
{

    public GameObject btnWarr;

    public GameObject btnWizard;

    public GameObject btnTaos;

    public GameObject imgHeadIcon;

    public GameObject btnCloseConfirm;

    public GameObject imgSelectHeadIcon;

    public GameObject imgDesc;

    public GameObject btnGongjianshou;

    public GameObject btnCike;

    private int screenWidth;
    private int screenHeight;
    /// <summary>
    /// Guards OnGetHumData so the scene load and self-destroy happen at most once, even if the
    /// event is raised again.
    /// </summary>
    private bool isOnSelectChar = true;
    private bool isMale = true;
    public GameObject selectUI;

    public GameObject createUI;

    public GameObject ConfirmTips;

    public InputField charName;

    /// <summary>
    /// Neither newCharName nor btnChangeName is looked up in FindGameObject, so both must be
    /// assigned in the Inspector before ChangeName or OnChangesChrNameSucess runs.
    /// </summary>
    public InputField newCharName;
    
    public Text lblCharName1;

    public Text lblMessage;

    public Text lblCharName2;

    public Text lblCharName3;

    public Text lblCreateMessage;

    public GameObject btnChangeName;

    public GameObject btnCharSelect;

    public GameObject btnSel1;

    public GameObject btnSel2;

    public GameObject btnSel3;

    public GameObject btnSel4;

    public GameObject btnCreateNewCharactor;

    public GameObject btnMale;

    public GameObject btnFeMale;

    public GameObject btnClose;

    public GameObject btnCreateChar;

    public GameObject btnConfirm;

    public GameObject btnDelete;

    public Sprite headTexture1;
    public Sprite headTexture2;
    public Sprite headTexture3;
    public Sprite headTexture4;
    public Sprite headTexture5;
    public Sprite headTexture6;
    public Sprite headTexture7;
    public Sprite headTexture8;
    public Sprite headTexture9;

    public Sprite btnSelectMaleTexture;

    public Sprite btnNoMaleSelectTexture;

    public Sprite btnSelectFeMaleTexture;

    public Sprite btnNoFeMaleSelectTexture;

    //Job Button
    public Sprite warrSelected;

    public Sprite warrNoSelected;

    public Sprite wizardSelected;

    public Sprite wizardNoSelected;

    public Sprite taosSelected;

    public Sprite taosNoSelected;

    public Sprite gongjianshouSelected;

    public Sprite gongjianshouNoSelected;

    public Sprite cikeSelected;

    public Sprite cikeNoSelected;

    //jobDescription
    public Sprite warrDesc;

    public Sprite warrHead;

    public Sprite wizardDesc;

    public Sprite wizardHead;

    public Sprite taosDesc;

    public Sprite taosHead;

    public Sprite gongjianshouDesc;

    public Sprite gongjianshouHead;

    public Sprite cikeDesc;

    public Sprite cikeHead;

    bool calLeftTime = false;

    public Image loadingImg;

    /// <summary>
    /// Holds the ItemClickCtrl type so FindGameObject can add that component to btnConfirm by Type;
    /// ShowDeleteConfirmFrm later fetches the same component.
    /// </summary>
    private System.Type itemClickCtrl;

    private bool isCreateCharactor = false;

    /// <summary>
    /// Holds the enum's default value until a job button is clicked, and Start's call to SelectMale
    /// previews that default.
    /// </summary>
    private JobTypeEnums jobType;

    /// <summary>
    /// Awake runs before Start, so lookups and listeners exist before any dispatcher callback is
    /// registered. The Heros and Enemys lists are replaced, so each visit to this scene starts with
    /// empty lists.
    /// </summary>
    private void Awake()
    {
        // runInBackground keeps the frame loop, and with it Update's dispatcher ticks, running
        // while the app is unfocused.
        Application.runInBackground = true;
        Application.targetFrameRate = 40;
        FindGameObject();
        GameSettings.Heros = new List<HumData>();
        GameSettings.Enemys = new List<HumData>();
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so every panel and button must be active when
    /// Awake runs. Panels are hidden later, in Start, after these lookups.
    /// </summary>
    private void FindGameObject() {
        itemClickCtrl = typeof(ItemClickCtrl);
        this.btnWarr = GameObject.Find("btnWarr");
        this.btnWizard = GameObject.Find("btnWizard");
        this.btnTaos = GameObject.Find("btnTaos");
        this.btnGongjianshou = GameObject.Find("btnGongjianshou");
        this.btnCike = GameObject.Find("btnCike");
        this.imgHeadIcon = GameObject.Find("imgHeadIcon");
        this.imgSelectHeadIcon = GameObject.Find("imgSelectHeadIcon");
        this.imgDesc = GameObject.Find("imgDesc");
        // Unlike the null-checked button lookups below, a missing text or input object here throws
        // at once, because GetComponent is called on the result of Find.
        this.charName = GameObject.Find("txtCharName").GetComponent<InputField>();
        this.btnConfirm = GameObject.Find("btnConfirm");
        this.btnCharSelect = GameObject.Find("btnCharSelect");
        this.btnSel1 = GameObject.Find("btnSelect1");
        this.btnSel2 = GameObject.Find("btnSelect2");
        this.btnSel3 = GameObject.Find("btnSelect3");
        this.btnSel4 = GameObject.Find("btnSelect4");
        this.btnCreateNewCharactor = GameObject.Find("btnCharCreate");
        this.btnDelete = GameObject.Find("btnDelete1");
        this.createUI = GameObject.Find("CreateUI");
        this.selectUI = GameObject.Find("SelectUI");
        this.ConfirmTips = GameObject.Find("ConfirmTips");
        this.btnMale = GameObject.Find("btnMale");
        this.btnFeMale = GameObject.Find("btnFeMale");
        this.btnClose = GameObject.Find("btnClose");
        this.btnCreateChar = GameObject.Find("btnCreateChar");
        this.btnCloseConfirm = GameObject.Find("btnCloseConfirm");
        this.lblCharName1 = GameObject.Find("lblCharName1").GetComponent<Text>();
        this.lblMessage = GameObject.Find("lblMessage").GetComponent<Text>();
        this.lblCreateMessage = GameObject.Find("lblCreateMessage").GetComponent<Text>();

        // Resources.Load returns null for a missing path. The select and preview code later reads
        // .texture from these sprites, so a missing asset fails when it is selected.
        headTexture1 = Resources.Load<Sprite>("UI/avatar_1_1_0");
        headTexture2 = Resources.Load<Sprite>("UI/avatar_2_1_0");
        headTexture3 = Resources.Load<Sprite>("UI/avatar_3_1_0");
        headTexture4 = Resources.Load<Sprite>("UI/avatar_4_1_0");
        headTexture5 = Resources.Load<Sprite>("UI/avatar_5_1_0");
        headTexture6 = Resources.Load<Sprite>("UI/avatar_6_1_0");
        headTexture7 = Resources.Load<Sprite>("UI/avatar_7_1_0");
        headTexture8 = Resources.Load<Sprite>("UI/avatar_8_1_0");
        headTexture9 = Resources.Load<Sprite>("UI/avatar_9_1_0");

        //image texture。。。
        warrDesc = Resources.Load<Sprite>("UI/zhanshidesc");
        wizardDesc = Resources.Load<Sprite>("UI/fashidesc");
        taosDesc = Resources.Load<Sprite>("UI/moshidesc");
        gongjianshouDesc = Resources.Load<Sprite>("UI/gongjianshouDesc");
        cikeDesc = Resources.Load<Sprite>("UI/cikeDesc");
        warrHead = Resources.Load<Sprite>("UI/00040");
        wizardHead = Resources.Load<Sprite>("UI/00080");
        taosHead = Resources.Load<Sprite>("UI/00120");
        gongjianshouHead = Resources.Load<Sprite>("UI/00130");
        cikeHead = Resources.Load<Sprite>("UI/00140");

        btnSelectMaleTexture = Resources.Load<Sprite>("UI/00022");
        btnNoMaleSelectTexture = Resources.Load<Sprite>("UI/00020");
        btnSelectFeMaleTexture = Resources.Load<Sprite>("UI/00023");
        btnNoFeMaleSelectTexture = Resources.Load<Sprite>("UI/00021");

        warrSelected = Resources.Load<Sprite>("UI/00011");
        warrNoSelected = Resources.Load<Sprite>("UI/00016");
        wizardSelected = Resources.Load<Sprite>("UI/00012");
        wizardNoSelected = Resources.Load<Sprite>("UI/00014");
        taosSelected = Resources.Load<Sprite>("UI/00013");
        taosNoSelected = Resources.Load<Sprite>("UI/00015");
        gongjianshouSelected = Resources.Load<Sprite>("UI/00017");
        gongjianshouNoSelected= Resources.Load<Sprite>("UI/00018");
        cikeSelected = Resources.Load<Sprite>("UI/00019");
        cikeNoSelected= Resources.Load<Sprite>("UI/00020");

        // The loading image is looked up only on the phone client. Elsewhere loadingImg keeps its
        // Inspector value, and CreateLoadingTween and ShowLoading skip a null image.
        if (AppConst.IsPhoneClient)
        { 
            loadingImg = GameObject.Find("loading").GetComponent<Image>();
            if (loadingImg != null) {
            }
        }


        // Each slot button passes its zero-based index as a string, and SelectCharactor parses it
        // back to an int.
        if (this.btnSel1 != null)
            this.btnSel1.GetComponent<Button>().onClick.AddListener(delegate() { this.SelectCharactor("0"); });
        if (this.btnSel2 != null)
            this.btnSel2.GetComponent<Button>().onClick.AddListener(delegate() { this.SelectCharactor("1"); });
        if (this.btnSel3 != null)
            this.btnSel3.GetComponent<Button>().onClick.AddListener(delegate() { this.SelectCharactor("2"); });
        if (this.btnSel4 != null)
            this.btnSel4.GetComponent<Button>().onClick.AddListener(delegate() { this.SelectCharactor("3"); });

        if (this.btnCharSelect != null)
            this.btnCharSelect.GetComponent<Button>().onClick.AddListener(delegate() { this.SelectHumData(); });
        if (this.btnDelete != null)
            this.btnDelete.GetComponent<Button>().onClick.AddListener(delegate() { this.DeleteHumData(); });

        if (this.btnCreateNewCharactor != null)
            this.btnCreateNewCharactor.GetComponent<Button>().onClick.AddListener(delegate() { this.CreateCharator(); });

        if (this.btnWarr != null)
            this.btnWarr.GetComponent<Button>().onClick.AddListener(delegate() { this.SelectWarr(); });
        if (this.btnWizard != null)
            this.btnWizard.GetComponent<Button>().onClick.AddListener(delegate() { this.SelectWizard(); });
        if (this.btnTaos != null)
            this.btnTaos.GetComponent<Button>().onClick.AddListener(delegate() { this.SelectTaos(); });
        if (this.btnGongjianshou != null)
            this.btnGongjianshou.GetComponent<Button>().onClick.AddListener(delegate() { this.SelectGongjianshou(); });
        if (this.btnCike != null)
            this.btnCike.GetComponent<Button>().onClick.AddListener(delegate() { this.SelectCike(); });
        
        //create charactor
        if (this.btnMale != null)
            this.btnMale.GetComponent<Button>().onClick.AddListener(delegate() { this.SelectMale(); });
        if (this.btnFeMale != null)
            this.btnFeMale.GetComponent<Button>().onClick.AddListener(delegate() { this.SelectFemale(); });

        if (this.btnClose != null)
            this.btnClose.GetComponent<Button>().onClick.AddListener(delegate() { this.CloseCreateUI(); });
        if (this.btnCreateChar != null)
            this.btnCreateChar.GetComponent<Button>().onClick.AddListener(delegate() { this.CreateNewCharactor(); });

        if (this.btnCloseConfirm != null) {
            this.btnCloseConfirm.GetComponent<Button>().onClick.AddListener(delegate() { this.HideDeleteConfirmFrm(); });
        }

        // btnConfirm is not null-checked, and ShowDeleteConfirmFrm depends on this component being
        // present.
        btnConfirm.AddComponent(itemClickCtrl);
    }

    public void HideDeleteConfirmFrm() {
        ConfirmTips.SetActive(false);
    }

    /// <summary>
    /// Stores the character on the click component's sender so the handler knows which one to
    /// delete. Removing the handler before adding it keeps exactly one subscription when the dialog
    /// is opened again and again, so one confirm sends one delete request.
    /// </summary>
    public void ShowDeleteConfirmFrm(HumInfo huminfo) {
        ConfirmTips.SetActive(true);
        Text text = ConfirmTips.GetComponentInChildren<Text>();
        text.text = "你确认删除【" + huminfo.sChrName + "】吗？";
        
        ItemClickCtrl clickCtrl = btnConfirm.GetComponent<ItemClickCtrl>();
        if (clickCtrl != null) {
            clickCtrl.sender = huminfo;
            clickCtrl.ItemClickEvent -= click_ItemClickEvent;
            clickCtrl.ItemClickEvent += click_ItemClickEvent;
        }
        
    }

    /// <summary>
    /// The slots are not changed here; they are rebuilt only when OnGetHumDataList runs.
    /// </summary>
    private void click_ItemClickEvent(object sender, GameObject senderGameObject) {
        if (sender != null) {
            HumInfo senderHumInfo = sender as HumInfo;
            Game.SendMessage(Operations.DeleteHumInfo(senderHumInfo));
            ConfirmTips.SetActive(false);
        }
    }

    /// <summary>
    /// Deletes the character at humIdx, which SelectCharactor sets. With a null or empty list
    /// nothing happens.
    /// </summary>
    private void DeleteHumData() {
        if (GameSettings.humInfoList != null && GameSettings.humInfoList.Count >= 1) {
            HumInfo humInfo = GameSettings.humInfoList[humIdx];
            ShowDeleteConfirmFrm(humInfo);
        }
    }

	/// <summary>
	/// Panels are hidden and the gender toggle and preview are set before the listeners are
	/// registered. The listeners are registered before GetUserInfo sends the list request, so a
	/// reply handled on a later tick finds them in place.
	/// </summary>
	void Start () {

        screenWidth = Screen.width;
        screenHeight = Screen.height;

        this.HideCreateCharUI();
        this.HideHumInfoUI();
        SelectMale();

        EventDispatcher.Instance().RegistEventListener("OnGetHumData", new EventDispatcher.EventCallback(this.OnGetHumData));
        EventDispatcher.Instance().RegistEventListener("OnCreateHumSucess", new EventDispatcher.EventCallback(this.OnCreateHumSucess));
        EventDispatcher.Instance().RegistEventListener("OnCreateHumFailse", new EventDispatcher.EventCallback(this.OnCreateHumFailse));
        EventDispatcher.Instance().RegistEventListener("OnChangesChrNameSucess", new EventDispatcher.EventCallback(this.OnChangesChrNameSucess));
        EventDispatcher.Instance().RegistEventListener("OnChangesChrNameFail", new EventDispatcher.EventCallback(this.OnChangesChrNameFail));
        EventDispatcher.Instance().RegistEventListener("OnGetHumDataList", new EventDispatcher.EventCallback(this.OnGetHumDataList));
        
        // When there is no connection, only the message is shown; nothing here retries.
        if (Game.isConnected) {
            GetUserInfo();
        }
        else {
            lblMessage.text = "连接失败，请重登录！";
        }

        // The tween is created paused and the image hidden; ShowLoading starts it later.
        CreateLoadingTween();
	}

    /// <summary>
    /// The fill runs from its current amount down to 0 over 1.5 s and back, forever (1 to 0 to 1
    /// and so on). Each completed step flips fillClockwise, so the wedge changes direction at each
    /// end.
    /// </summary>
    private void CreateLoadingTween() {
        if (loadingImg != null) {
            loadingImg.DOFillAmount(0f, 1.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).OnStepComplete(delegate() {
                loadingImg.fillClockwise = !loadingImg.fillClockwise;
            }).Pause();
            loadingImg.enabled = false;
        }
    }

    private void ShowLoading() {
        if (loadingImg != null) {
            loadingImg.enabled = true;
            // DOTween.PlayAll resumes every paused tween, not only the loading tween.
            DOTween.PlayAll();
        }
    }

    /// <summary>
    /// Clears all four slots before each redraw, so a slot emptied by a deletion does not keep its
    /// old name or head. Slot objects use one-based suffixes (1 to 4).
    /// </summary>
    private void HideHumInfoUI() {
        this.ConfirmTips.SetActive(false);
        this.btnCharSelect.SetActive(false);
        this.btnDelete.SetActive(false);
        
        for (int i = 0; i < 4; i++) {
            GameObject lbl1 = GameObject.Find("lblCharName" + (i+1));
            GameObject img1 = GameObject.Find("imgHead" + (i + 1));
            GameObject at1 = GameObject.Find("btnSelect" + (i + 1));
            GameObject at2 = GameObject.Find("btnDelete" + (i + 1));
            
            if (lbl1 != null) {
                lbl1.GetComponent<Text>().text = string.Empty;
            }
            if (img1 != null) {
                img1.GetComponent<Image>().enabled = false;
            }
            if (at1 != null) {
                at1.GetComponent<Image>().enabled = false;
                at1.GetComponentInChildren<Text>().enabled = false;
            }
            if (at2 != null) {
                at2.GetComponent<Image>().enabled = false;
                at2.GetComponentInChildren<Text>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Reads GameSettings.humInfoList rather than the event argument. With a null or empty list,
    /// everything stays hidden after HideHumInfoUI and the create button is left as it was.
    /// </summary>
    void OnGetHumDataList(EventBase eb)
    {
        this.HideHumInfoUI();
        if (GameSettings.humInfoList != null && GameSettings.humInfoList.Count >= 1) {
            if (GameSettings.humInfoList.Count == 0)
            {
                btnCharSelect.SetActive(false);
                btnDelete.SetActive(false);
            }
            else {
                btnCharSelect.SetActive(true);
                btnDelete.SetActive(true);
            }
            // At four or more characters the create button is hidden; below four it is shown. If
            // the field was null, the button is only looked up here, so the toggle takes effect on
            // the next refresh.
            if (GameSettings.humInfoList.Count >= 4)
            {
                if (btnCreateNewCharactor != null)
                    btnCreateNewCharactor.SetActive(false);
                else {
                    btnCreateNewCharactor = GameObject.Find("btnCharCreate");
                }
            }
            else {
                if (btnCreateNewCharactor != null)
                    btnCreateNewCharactor.SetActive(true);
                else
                {
                    btnCreateNewCharactor = GameObject.Find("btnCharCreate");
                }
            }
            // index walks the list in order. For example, two characters enable imgHead1 and
            // imgHead2. Entries past the fourth find no imgHead object and are skipped.
            int index = 0;
			foreach (HumInfo line in GameSettings.humInfoList)
            {
                GameObject img1 = GameObject.Find("imgHead" + (index + 1));
                if (img1 != null) {
					img1.GetComponent<Image>().sprite = GetJobHead(line.HeadId);
                    img1.GetComponent<Image>().enabled = true;
                }
                index += 1;
            }
            // Every refresh selects the first slot, which resets humIdx to 0.
            if (GameSettings.humInfoList.Count >= 1) {
                SelectCharactor("0");
                Text leftTimeText = GameObject.Find("lblCharName1LeftTime").GetComponentInChildren<Text>();
                var hum = GameSettings.humInfoList[0];
                if (hum.boGMDeleted == false)
                {
                    leftTimeText.text = string.Empty;
                }
                else {
                    // Minutes left is dModDate plus one hour minus now, truncated by the int cast.
                    // For example, dModDate 10:00 and now 10:20:30 give 39.5, shown as 39.
                    int _leftMinute = (int)(hum.dModDate.AddHours(1.0) - DateTime.Now).TotalMinutes;
                    leftTimeText.text = "被封停[还剩" + _leftMinute + "分钟]";
                }
                
            }
        }
        
    }

    /// <summary>
    /// Runs every frame from Update. It recomputes the ban countdown for the character at humIdx
    /// and writes it into the single lblCharName1LeftTime label, with a Find call on each frame.
    /// </summary>
    private void CheckLeftTime() {
        if (GameSettings.humInfoList != null && GameSettings.humInfoList.Count >= 1)
        {
            var hum = GameSettings.humInfoList[humIdx];
            Text leftTimeText = GameObject.Find("lblCharName1LeftTime").GetComponentInChildren<Text>();
            if (hum.boGMDeleted == false)
            {
                leftTimeText.text = string.Empty;
            }
            else
            {
                int _leftMinute = (int)(hum.dModDate.AddHours(1.0) - DateTime.Now).TotalMinutes;
                leftTimeText.text = "被封停[还剩" + _leftMinute + "分钟]";
            }

        }
    }

    /// <summary>
    /// Maps HeadId 0 to 8 to the nine small avatar sprites in order. Any other value falls back to
    /// the first sprite.
    /// </summary>
    private Sprite GetJobHead(int headID) { 
        switch(headID)
        {
            case 0:
				return headTexture1;
            case 1:
				return headTexture2;
            case 2:
				return headTexture3;
            case 3:
				return headTexture4;
            case 4:
				return headTexture5;
            case 5:
				return headTexture6;
            case 6:
				return headTexture7;
            case 7:
				return headTexture8;
            case 8:
				return headTexture9;
            default:
				return headTexture1;
        }
    }

    /// <summary>
    /// Maps HeadId to the large portrait: 0 gives warrHead, 1 gives wizardHead, 2, 3, 4, 6 and 7
    /// give taosHead, 5 gives cikeHead, 8 gives gongjianshouHead, and any other value gives
    /// warrHead. GetJobDesc uses the same grouping, so the two must change together.
    /// </summary>
    private Sprite GetJobHeadBig(int headID) { 
        switch (headID) { 
            case 0:
				return warrHead;
            case 1:
				return wizardHead;
            case 2:
				return taosHead;
            case 3:
				return taosHead;
            case 4:
				return taosHead;
            case 5:
				return cikeHead;
            case 6:
				return taosHead;
            case 7:
				return taosHead;
            case 8:
				return gongjianshouHead;
            default:
				return warrHead;
        }
    }

    /// <summary>
    /// Mirrors GetJobHeadBig's grouping, returning description sprites instead of portraits.
    /// </summary>
    private Sprite GetJobDesc(int headID) { 
        switch(headID)
        {
            case 0:
                return warrDesc;
            case 1:
                return wizardDesc;
            case 2:
                return taosDesc;
            case 3:
                return taosDesc;
            case 4:
                return taosDesc;
            case 5:
                return cikeDesc;
            case 6:
                return taosDesc;
            case 7:
                return taosDesc;
            case 8:
                return gongjianshouDesc;
            default:
                return warrDesc;
        }
    }

    /// <summary>
    /// Requests the character list keyed by the account email. The slots are redrawn only when
    /// OnGetHumDataList runs.
    /// </summary>
    void GetUserInfo()
    {
        Users user = new Users();
		user.Uemail = GameSettings.uemail;
        Game.SendMessage(Operations.GetUserHumInfoList(user));
    }

    /// <summary>
    /// Disables the rename input and hides its button, then requests the list again so the new name
    /// appears in the slots.
    /// </summary>
    void OnChangesChrNameSucess(EventBase eb)
    {
        newCharName.enabled = false;
        this.btnChangeName.SetActive(false);
        this.lblMessage.text = "改名成功！";
        Users user = new Users();
		user.Uemail = GameSettings.uemail;
        Game.SendMessage(Operations.GetUserHumInfoList(user));
    }

    void OnChangesChrNameFail(EventBase eb)
    {
        this.lblMessage.text = "改名失败！";
    }

    /// <summary>
    /// Closes the create panel and requests the list again, so the new character appears in a slot.
    /// </summary>
    void OnCreateHumSucess(EventBase eb)
    {
        this.HideCreateCharUI();
        GetUserInfo();
    }

    /// <summary>
    /// The event argument is not read, so every failure shows the same name-taken message.
    /// </summary>
    void OnCreateHumFailse(EventBase eb)
    {
        this.lblCreateMessage.text = "已经存在相同角色名，请更换角色名！";
    }

    /// <summary>
    /// Adds GameSettings.humData to Heros and starts loading the GameMainPhone scene. Destroy(this)
    /// removes only this component, not its GameObject. Unity defers the destroy to the end of the
    /// frame, so the flag assignment after it still runs.
    /// </summary>
    void OnGetHumData(EventBase eb)
    {
        if (isOnSelectChar == true) {
            GameSettings.Heros.Add(GameSettings.humData);
            Application.LoadLevelAsync("GameMainPhone");
            GameObject.Destroy(this);
            isOnSelectChar = false;
        }
    }

    private void ShowCreateCharUI()
    {
        createUI.SetActive(true);
    }

    /// <summary>
    /// Also shows selectUI again. ShowCreateCharUI does not hide selectUI, so both panels are
    /// active while creating.
    /// </summary>
    private void HideCreateCharUI()
    {
        createUI.SetActive(false);
        selectUI.SetActive(true);
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// Opens the create panel and reactivates the five job buttons. jobType and the name field are
    /// not reset, so the previous choice carries over.
    /// </summary>
    public void CreateCharator()
    {
        this.ShowCreateCharUI();
        this.isCreateCharactor = true;
        this.btnWarr.SetActive(true);
        this.btnWizard.SetActive(true);
        this.btnTaos.SetActive(true);
        this.btnGongjianshou.SetActive(true);
        this.btnCike.SetActive(true);
    }

    public void CloseCreateUI()
    {
        this.HideCreateCharUI();
        this.isCreateCharactor = false;
    }

    /// <summary>
    /// Only an exactly empty name is rejected here. jobType is turned into a HeadId that later
    /// picks the slot's avatar and portrait; for example, SelectCike's case yields 5, which
    /// GetJobHeadBig turns into cikeHead. Cases not listed fall back to 0.
    /// </summary>
    public void CreateNewCharactor() 
    {
        lblCreateMessage.text = string.Empty;
        if (charName.text != string.Empty) {
            HumInfo hi = new HumInfo();
            hi.nAccount = GameSettings.uemail;
            hi.sChrName = charName.text;

            switch (jobType) { 
                case JobTypeEnums.朴真熙:
                    hi.HeadId = 0;
                    break;
                case JobTypeEnums.阿基拉:
                    hi.HeadId = 1;
                    break;
                case JobTypeEnums.韩智华:
                    hi.HeadId = 2;
                    break;
                case JobTypeEnums.撒达得:
                    hi.HeadId = 4;
                    break;
                case JobTypeEnums.邓斯帝诺:
                    hi.HeadId = 5;
                    break;
                case JobTypeEnums.凯诺:
                    hi.HeadId = 6;
                    break;
                case JobTypeEnums.露娜莉娜:
                    hi.HeadId = 7;
                    break;
                case JobTypeEnums.罗贝塔:
                    hi.HeadId = 8;
                    break;
                default:
                    hi.HeadId = 0;
                    break;
            }
            Game.SendMessage(Operations.CreateNewCharactor(hi));
        }
        else {
            lblCreateMessage.text = "请输入角色名!";
        }

    }


    /// <summary>
    /// Sets jobType, highlights this job's button, dims the other four and previews head id 0.
    /// SelectWizard, SelectTaos, SelectGongjianshou and SelectCike repeat this with ids 1, 2, 8 and
    /// 5, so adding a job means editing all five.
    /// </summary>
    public void SelectWarr()
    {
        jobType = JobTypeEnums.朴真熙;
        this.btnWarr.GetComponent<Image>().sprite = warrSelected;
        this.btnWizard.GetComponent<Image>().sprite = wizardNoSelected;
        this.btnTaos.GetComponent<Image>().sprite = taosNoSelected;
        this.btnGongjianshou.GetComponent<Image>().sprite = gongjianshouNoSelected;
        this.btnCike.GetComponent<Image>().sprite = cikeNoSelected;
        Sprite headTexture = GetJobHeadBig(0);
        Sprite descTexture = GetJobDesc(0);
        imgHeadIcon.GetComponent<Image>().sprite = headTexture ;
        imgDesc.GetComponent<Image>().sprite = descTexture;

        RectTransform imgHeadIconRect = imgHeadIcon.GetComponent<RectTransform>();
		// The portrait is sized to half its texture, and the description to its full texture size.
		// For example, a 256×512 portrait texture gives a 128×256 rect.
		imgHeadIconRect.sizeDelta = new Vector2(headTexture.texture.width / 2, headTexture.texture.height / 2);
        RectTransform imgDescRect = imgDesc.GetComponent<RectTransform>();
		imgDescRect.sizeDelta = new Vector2(descTexture.texture.width, descTexture.texture.height);
    }

    /// <summary>
    /// Same pattern as SelectWarr, using head id 1.
    /// </summary>
    public void SelectWizard()
    {
        jobType = JobTypeEnums.阿基拉;
        this.btnWarr.GetComponent<Image>().sprite = warrNoSelected;
        this.btnWizard.GetComponent<Image>().sprite = wizardSelected;
        this.btnTaos.GetComponent<Image>().sprite = taosNoSelected;
        this.btnGongjianshou.GetComponent<Image>().sprite = gongjianshouNoSelected;
        this.btnCike.GetComponent<Image>().sprite = cikeNoSelected;

        Sprite headTexture = GetJobHeadBig(1);
		Sprite descTexture = GetJobDesc(1);
		imgHeadIcon.GetComponent<Image>().sprite = headTexture;
        imgDesc.GetComponent<Image>().sprite = descTexture;

        RectTransform imgHeadIconRect = imgHeadIcon.GetComponent<RectTransform>();
        imgHeadIconRect.sizeDelta = new Vector2(headTexture.texture.width / 2, headTexture.texture.height / 2);
        RectTransform imgDescRect = imgDesc.GetComponent<RectTransform>();
		imgDescRect.sizeDelta = new Vector2(descTexture.texture.width, descTexture.texture.height);
    }

    /// <summary>
    /// Same pattern as SelectWarr, using head id 2.
    /// </summary>
    public void SelectTaos()
    {
        jobType = JobTypeEnums.韩智华;
        this.btnWarr.GetComponent<Image>().sprite = warrNoSelected;
        this.btnWizard.GetComponent<Image>().sprite = wizardNoSelected;
        this.btnTaos.GetComponent<Image>().sprite = taosSelected;
        this.btnGongjianshou.GetComponent<Image>().sprite = gongjianshouNoSelected;
        this.btnCike.GetComponent<Image>().sprite = cikeNoSelected;

        Sprite headTexture = GetJobHeadBig(2);
		Sprite descTexture = GetJobDesc(2);

		imgHeadIcon.GetComponent<Image>().sprite = headTexture;
        imgDesc.GetComponent<Image>().sprite = descTexture;

        RectTransform imgHeadIconRect = imgHeadIcon.GetComponent<RectTransform>();
        imgHeadIconRect.sizeDelta = new Vector2(headTexture.texture.width / 2, headTexture.texture.height / 2);
        RectTransform imgDescRect = imgDesc.GetComponent<RectTransform>();
		imgDescRect.sizeDelta = new Vector2(descTexture.texture.width, descTexture.texture.height);
    }

    /// <summary>
    /// Same pattern as SelectWarr, using head id 8.
    /// </summary>
    public void SelectGongjianshou() {
        jobType = JobTypeEnums.罗贝塔;
        this.btnWarr.GetComponent<Image>().sprite = warrNoSelected;
        this.btnWizard.GetComponent<Image>().sprite = wizardNoSelected;
        this.btnTaos.GetComponent<Image>().sprite = taosNoSelected;
        this.btnGongjianshou.GetComponent<Image>().sprite = gongjianshouSelected;
        this.btnCike.GetComponent<Image>().sprite = cikeNoSelected;

        Sprite headTexture = GetJobHeadBig(8);
		Sprite descTexture = GetJobDesc(8);

		imgHeadIcon.GetComponent<Image>().sprite = headTexture;
        imgDesc.GetComponent<Image>().sprite = descTexture;

        RectTransform imgHeadIconRect = imgHeadIcon.GetComponent<RectTransform>();
        imgHeadIconRect.sizeDelta = new Vector2(headTexture.texture.width / 2, headTexture.texture.height / 2);
        RectTransform imgDescRect = imgDesc.GetComponent<RectTransform>();
		imgDescRect.sizeDelta = new Vector2(descTexture.texture.width, descTexture.texture.height);
    }

    /// <summary>
    /// Same pattern as SelectWarr, using head id 5.
    /// </summary>
    public void SelectCike() {
        jobType = JobTypeEnums.邓斯帝诺;
        this.btnWarr.GetComponent<Image>().sprite = warrNoSelected;
        this.btnWizard.GetComponent<Image>().sprite = wizardNoSelected;
        this.btnTaos.GetComponent<Image>().sprite = taosNoSelected;
        this.btnGongjianshou.GetComponent<Image>().sprite = gongjianshouNoSelected;
        this.btnCike.GetComponent<Image>().sprite = cikeSelected;

        Sprite headTexture = GetJobHeadBig(5);
        Sprite descTexture = GetJobDesc(5);

        imgHeadIcon.GetComponent<Image>().sprite = headTexture;
        imgDesc.GetComponent<Image>().sprite = descTexture;

        RectTransform imgHeadIconRect = imgHeadIcon.GetComponent<RectTransform>();
        imgHeadIconRect.sizeDelta = new Vector2(headTexture.texture.width / 2, headTexture.texture.height / 2);
        RectTransform imgDescRect = imgDesc.GetComponent<RectTransform>();
        imgDescRect.sizeDelta = new Vector2(descTexture.texture.width, descTexture.texture.height);
    }

    /// <summary>
    /// Besides swapping the toggle sprites, this refreshes the preview through ChangeHeadTexture.
    /// Start calls it, so the preview is set at launch.
    /// </summary>
    public void SelectMale()
    {
        isMale = true;
        this.btnMale.GetComponent<Image>().sprite = btnSelectMaleTexture;
        this.btnFeMale.GetComponent<Image>().sprite = btnNoFeMaleSelectTexture;
        ChangeHeadTexture(isMale);
    }

    public void SelectFemale()
    {
        isMale = false;
        this.btnMale.GetComponent<Image>().sprite = btnNoMaleSelectTexture;
        this.btnFeMale.GetComponent<Image>().sprite = btnSelectFeMaleTexture;
        ChangeHeadTexture(isMale);
    }

    /// <summary>
    /// Maps jobType to a head id with the same table as CreateNewCharactor, plus a case for id 3.
    /// Unlike the job Select methods, it does not resize the rects, so they keep their last size.
    /// imgDesc is used under the imgHeadIcon null check.
    /// </summary>
    private void ChangeHeadTexture(bool isMale) {
        int headid = 0;
        switch(jobType){
            case JobTypeEnums.朴真熙:
                headid = 0;
                break;
            case JobTypeEnums.阿基拉:
                headid = 1;
                break;
            case JobTypeEnums.韩智华:
                headid = 2;
                break;
            case JobTypeEnums.菲拉洛:
                headid = 3;
                break;
            case JobTypeEnums.撒达得:
                headid = 4;
                break;
            case JobTypeEnums.邓斯帝诺:
                headid = 5;
                break;
            case JobTypeEnums.凯诺:
                headid = 6;
                break;
            case JobTypeEnums.露娜莉娜:
                headid = 7;
                break;
            case JobTypeEnums.罗贝塔:
                headid = 8;
                break;
            default:
                headid = 0;
                break;
        }
        if (imgHeadIcon != null)
        {
            imgHeadIcon.GetComponent<Image>().sprite = GetJobHeadBig(headid);
            imgHeadIcon.GetComponent<Image>().enabled = true;
            imgDesc.GetComponent<Image>().sprite = GetJobDesc(headid);
            imgDesc.GetComponent<Image>().enabled = true;
        }
        
    }


    /// <summary>
    /// Index into humInfoList of the highlighted slot. It starts at 0, and only SelectCharactor
    /// changes it, always to an index inside the list.
    /// </summary>
    int humIdx = 0;
    /// <summary>
    /// Resets all four slot buttons to scale 1, then enlarges the chosen one to 1.2, so exactly one
    /// looks selected, even when that slot is empty. int.Parse throws on non-numeric input; the
    /// listeners pass "0" to "3".
    /// </summary>
    public void SelectCharactor(string index)
    {
        for (int i = 0; i < 4; i++) {
            GameObject _btnSelect = GameObject.Find("btnSelect" + (i + 1));
            if (_btnSelect != null) {
                _btnSelect.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            }
        }

        int idx = int.Parse(index);

        GameObject btnSelect = GameObject.Find("btnSelect" + (idx + 1));
        if (btnSelect != null) {
            btnSelect.GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1f);
        }
        // An empty slot (no list yet, or idx past its end) keeps the character selected before.
        if (GameSettings.humInfoList != null && idx < GameSettings.humInfoList.Count) {
            humIdx = idx;
            lblCharName1.text = GameSettings.humInfoList[idx].sChrName;
            btnDelete.SetActive(true);
            btnDelete.GetComponent<Image>().enabled = true;
            Sprite headTexture = GetJobHeadBig(GameSettings.humInfoList[idx].HeadId);
            imgSelectHeadIcon.GetComponent<Image>().sprite = headTexture;
            RectTransform imgHeadIconRect = imgSelectHeadIcon.GetComponent<RectTransform>();
            // Half the texture size, as in the job previews.
            imgHeadIconRect.sizeDelta = new Vector2((int)(headTexture.texture.width/2), (int)(headTexture.texture.height/2));
        }
        
    }

    /// <summary>
    /// Only nIndx and the name are copied into a fresh HumInfo for the login request, and the name
    /// is also kept in GameSettings.sCharName. The scene change happens in OnGetHumData.
    /// </summary>
    public void SelectHumData()
    {
        if (GameSettings.humInfoList.Count >= 1)
        {
            HumInfo thishum = new HumInfo();
            thishum.nIndx = GameSettings.humInfoList[humIdx].nIndx;
            thishum.sChrName = GameSettings.humInfoList[humIdx].sChrName;
            // A banned character (boGMDeleted) never sends a login request, so the spinner stays
            // hidden and the button stays shown.
            if (!GameSettings.humInfoList[humIdx].boGMDeleted)
            {
                ShowLoading();
                if (btnCharSelect != null) {
                    btnCharSelect.SetActive(false);
                }
                Game.SendMessage(Operations.GetUserLoginHumData(thishum));
                GameSettings.sCharName = thishum.sChrName;
            }
        }
    }

    /// <summary>
    /// The eight-character limit is checked on the untrimmed text, so "  abcdefg " (length 10) is
    /// rejected even though it trims to 7. A name that is blank after trimming sends nothing and
    /// shows no message.
    /// </summary>
    public void ChangeName()
    {
        if (newCharName.text.Length > 8)
        {
            this.lblMessage.text = "角色名过长";
        }
        else if (newCharName.text.Trim() != string.Empty)
        {
            HumDataIndex ho = new HumDataIndex();
            ho.sChrName = newCharName.text.Trim();
            ho.nIdx = GameSettings.humInfoList[humIdx].nIndx;
            Game.SendMessage(Operations.ChangeNewCharactorName(ho));
        }
    }

    /// <summary>
    /// Every frame refreshes the countdown and, when the interval has passed, ticks the dispatcher.
    /// </summary>
    void Update() {
        CheckLeftTime();
        // Dispatcher ticks are limited to about one every SendIntervalMs (100 ms) whatever the
        // frame rate. TickCount wraps after about 24.9 days, so the difference is compared.
        if (unchecked(Environment.TickCount - this.NextSendTickCount) > 0)
        {
            EventDispatcher.Instance().OnTick();
            // The next deadline is counted from the current tick, so a late frame pushes later
            // ticks back instead of catching up.
            this.NextSendTickCount = Environment.TickCount + this.SendIntervalMs;
        }
    }


    /// <summary>
    /// Public, so the tick interval can be changed in the Inspector.
    /// </summary>
    public int SendIntervalMs = 100;

    /// <summary>
    /// Set to the tick count when the component is created, so the first Update that runs at least
    /// a millisecond later ticks at once.
    /// </summary>
    private int NextSendTickCount = Environment.TickCount;

    /// <summary>
    /// Closes the network peer on quit, but only when a Game instance exists.
    /// </summary>
    void OnApplicationQuit()
    {
        if (Game.instance != null)
            Game.peer.Disconnect();
    }

}
