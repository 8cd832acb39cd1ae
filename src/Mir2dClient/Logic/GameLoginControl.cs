/*
 * Drives the login scene: it finds and wires the UI, creates one persistent socket client, and
 * walks the player from version check to server list to login. After a version-check success event
 * it requests the server list once; the list fills the server dropdown, which picks an address and
 * reconnects. Only after that is the login button shown. Login, guest login, account creation and
 * password change each send an Operations message through Game, and their results come back as
 * EventDispatcher events that restore buttons or show floating text. Update pumps the dispatcher
 * every frame, so these handlers run on Unity's main thread.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;
using Components.Entities;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;

namespace Mir2dClient.Logic
{	
	/// <summary>
	/// MonoBehaviour for the login scene; Unity calls Awake, then Start, then Update each frame,
	/// and the button listeners and event handlers do the rest.
	/// </summary>
	public class GameLoginControl : MonoBehaviour
	{	
		//声明UI节点
		public GameObject loginUI;
		public GameObject broadCastUI;
		public GameObject xieyiUI;
		public InputField userName;
		public InputField txtTuijian;
		public InputField cuserName;
		public InputField userPwd;
		public InputField cuserPwd;
		public InputField creuserPwd;
		public Toggle remanberName;
		public Toggle tgxieyi;
		public GameObject createUserUI;
		public GameObject changePwdUI;
		public InputField createUserName;
		public InputField createUserPwd;
		public InputField createUserComfirmPwd;
		public GameObject btnCreateUser;
		public GameObject btnLogin;
		public GameObject btnChangePwd;
		public GameObject btnCloseBroadCast;
		public GameObject createUser;
		public GameObject btnUserCancle;
		public GameObject btnGuestLogin;
		public GameObject btnCloseXieyi;
		
		/// <summary>
		/// Starts as the Inspector value and is replaced in FindGameObject by the prefab loaded
		/// from Resources, which Start instantiates.
		/// </summary>
		public GameObject SocketClient;

		public GameObject btnCUserSubmit;
		public GameObject btnCUserCancle;

		public Text lblMessage;
		public Text lblCreateMessage;
		public Text lblChangePwdMessage;
		public Text lblSystemMessage;

		//检查版本
		private bool ischeckVersion = false;
		/// <summary>
		/// Holds the socket client instance only when this component created it; on later loads of
		/// the scene it stays null.
		/// </summary>
		GameObject clone;
		GameObject loading;
        public Image loadingImg;
		private Sequence loadingSeq;
		private bool loadServerList = false;
		private List<ServerList> serverList;
		/// <summary>
		/// Static, so it survives scene reloads and keeps a second socket client from being created
		/// when the login scene is entered again.
		/// </summary>
		public static bool IsCreateGame = false;
		
		//初始化
		void Awake()
		{ 
			// Keeps the app running while it lacks focus, so the socket client and dispatcher tick
			// go on.
			Application.runInBackground = true; 
			Application.targetFrameRate = 40;
			AppConst.IsPhoneClient = true;
		}
		
		/// <summary>
		/// GameObject.Find only finds active objects, so every lookup must run before the panels
		/// are hidden at the end of this method; a missing name followed by GetComponent throws and
		/// stops the setup.
		/// </summary>
		void FindGameObject()
		{
			//取得UI节点的游戏对
			this.loginUI = GameObject.Find("loginUI");
			this.broadCastUI = GameObject.Find("BroadCastBgUI");
			this.xieyiUI = GameObject.Find("PanelXieyi");
			this.userName = GameObject.Find("userName").GetComponent<InputField>();
			this.cuserName = GameObject.Find("txtCUserName").GetComponent<InputField>();
			this.userPwd = GameObject.Find("userPwd").GetComponent<InputField>();
			this.cuserPwd = GameObject.Find("txtCUserPwd").GetComponent<InputField>();
			this.creuserPwd = GameObject.Find("txtCUserConfirmPwd").GetComponent<InputField>();
			this.tgxieyi = GameObject.Find("tgXieyi").GetComponent<Toggle>();
			this.createUserUI = GameObject.Find("createUserUI");
			this.changePwdUI = GameObject.Find("changePwd");
			this.createUserName = GameObject.Find("txtUserName").GetComponent<InputField>();
			this.createUserPwd = GameObject.Find("txtUserPwd").GetComponent<InputField>();
			this.createUserComfirmPwd = GameObject.Find("txtUserConfirmPwd").GetComponent<InputField>();
			this.btnCreateUser = GameObject.Find("btnUserSubmit");
			this.btnLogin = GameObject.Find("loginSubmit");
			this.btnChangePwd = GameObject.Find("btnchangePwd");
			this.btnCloseBroadCast = GameObject.Find("btnCloseBroadCast");
			this.btnGuestLogin = GameObject.Find("btnGuestLogin");
			this.createUser = GameObject.Find("createUser");
			this.btnUserCancle = GameObject.Find("btnUserCancle");
			
			this.btnCUserSubmit = GameObject.Find("btnCUserSubmit");
			this.btnCUserCancle = GameObject.Find("btnCUserCancle");
			this.btnCloseXieyi = GameObject.Find("btnCloseXieyi");
			this.lblMessage = GameObject.Find ("lblMessage").GetComponent<Text> ();
			this.lblCreateMessage = GameObject.Find ("lblCreateMessage").GetComponent<Text> ();
			this.lblChangePwdMessage = GameObject.Find ("lblChangeCreateMessage").GetComponent<Text> ();
			this.lblSystemMessage = GameObject.Find ("lblSystemMessage").GetComponent<Text> ();
						
			SocketClient = Resources.Load("SocketClient") as GameObject;
			loadingImg = GameObject.Find("loading").GetComponent<Image>();

			// Null checks here and on the buttons keep the method going when a node is absent; the
			// later unguarded calls assume their objects exist.
			if (changePwdUI != null)
			{
				changePwdUI.SetActive(false);
			}
			if (xieyiUI != null)
			{
				xieyiUI.SetActive(false);
			}

			
			if (btnCloseBroadCast != null) 
			{
				btnCloseBroadCast.GetComponent<Button> ().onClick.AddListener (()=>{HideBroadCastUI ();});
			}
			if(btnCloseXieyi != null)
			{
				btnCloseXieyi.GetComponent<Button> ().onClick.AddListener (()=>{HideXieyiUI ();});
			}
			//登陆按钮
			if (btnLogin != null) 
			{
				btnLogin.GetComponent<Button> ().onClick.AddListener (()=>{OnLogin();});
			}
			if (btnGuestLogin != null) 
			{
				btnGuestLogin.GetComponent<Button> ().onClick.AddListener (()=>{OnGuestLogin();});
			}
			//创建新用户
			if (createUser != null) 
			{
				createUser.GetComponent<Button> ().onClick.AddListener (()=>{OnCreateNewUser();});
			}
			//修改密码
			if (btnChangePwd != null) 
			{
				btnChangePwd.GetComponent<Button> ().onClick.AddListener (()=>{ShowChangePwdUI();});
			}
			//确定创建新用户
			if(btnCreateUser != null)
			{
				btnCreateUser.GetComponent<Button> ().onClick.AddListener (()=>{OnCreateNewUserSubmit();});
			}
			//创建新用户页面取消回到登录页面
			if(btnUserCancle != null)
			{
				btnUserCancle.GetComponent<Button> ().onClick.AddListener (()=>{OnCreateNewUserClose();});
			}

			//修改密码提交
            if (btnCUserSubmit != null)
            {
                btnCUserSubmit.GetComponent<Button>().onClick.AddListener(() => { ChangePwdSubmit(); });
            }
			//修改密码取消
            if (btnCUserCancle != null)
            {
                btnCUserCancle.GetComponent<Button>().onClick.AddListener(() => { HideChangePwdUI(); });
            }

			// Fixed notice text: the game needs a network, registering users should read the
			// privacy agreement, and guests may play for free.
			lblSystemMessage.text = "1.游戏需要网络环境\n2.用户注册时，请阅读隐私协议\n3.游客也可以免费玩本游戏！";
			
			// Login, guest and create buttons start hidden and only appear through ShowLoginButton
			// once the server list has been handled.
			broadCastUI.SetActive (false);
			createUser.SetActive (false);
			btnLogin.SetActive (false);
			btnGuestLogin.SetActive (false);
			createUserUI.SetActive (false);
		}
		
        /// <summary>
        /// 创建下拉列表菜单
        /// </summary>
        void CreateDDLServer()
        {
			//获取本地保存的选择服务器
			int ind = GameSettings.serverIndex;
			//创建选项数组
			List<Dropdown.OptionData> dataList = new List<Dropdown.OptionData>();
			// Dropdown option order follows serverList order, so a dropdown index is also an index
			// into serverList.
			foreach (var item in serverList)
			{
				dataList.Add(new Dropdown.OptionData() { text = item.ServerName });
			}
			
			GameObject go = GameObject.Find("ddlServerPhonePanel");
			if (go != null)
			{
				Dropdown ddl = go.GetComponent<Dropdown>();
				if (ddl != null)
				{
					ddl.options = dataList;
					// Restores the saved choice, and SetServerIp applies it even if assigning the
					// value raises no change event.
					ddl.value = ind;
					SetServerIp(ind);
					//服务器切换
					ddl.onValueChanged.AddListener(delegate(int x){OnChangeServer(x);});
					
					// "SocketClient(Clone)" is the name Unity gives the instance made in Start, so
					// this relies on that instance existing.
					Game gs = GameObject.Find("SocketClient(Clone)").GetComponent<Game>();
					gs.ReConnectedToServer();
				}
			}
			
		}
		
		/// <summary>
		/// Clamps an index past the end to the last entry: with 5 servers, index 7 becomes 4. It
		/// then copies that entry's ServerPort and ServerIP into AppConst for the next reconnect.
		/// </summary>
		private void SetServerIp(int serverIndex)
		{
			if (serverList != null)
			{
				if (serverIndex >= serverList.Count)
				{
					serverIndex = serverList.Count - 1;
				}
				AppConst.ServerName = serverList[serverIndex].ServerPort;
				AppConst.ServerAddress = serverList[serverIndex].ServerIP;
			}
		}
		
		/// <summary>
		/// 换服
		/// </summary>
		/// <param name="serverIndex"></param>
		void OnChangeServer(int serverIndex)
		{
			// Hides login while the new connection is set up; the button comes back through the
			// version and server-list events.
			btnLogin.SetActive(false);
			ShowLoading();
			// Storing the index makes CreateDDLServer select this server the next time the list is
			// built.
			GameSettings.serverIndex = serverIndex;
			//网络重连
			SetServerIp(serverIndex);
			Game gs = GameObject.Find("SocketClient(Clone)").GetComponent<Game>();
			gs.ReConnectedToServer();
		}
		
		
		void Start()
		{
			// Must come first, since every later step uses the references it finds.
			FindGameObject();
			loginUI.SetActive(true);
			CreateLoadingTween();
			if(IsCreateGame == false)
			{
				// Made only on the first load, and kept across scene changes by DontDestroyOnLoad.
				clone = Instantiate(SocketClient, this.transform.position, this.transform.rotation) as GameObject;
				clone.AddComponent<Game>();
				IsCreateGame = true;
				DontDestroyOnLoad(clone);
			}
			GameSettings.ReadXMLSettings();
			userName.text = GameSettings.uemail;
			// The saved account name is always restored, and the password only when one was
			// stored.
			if (GameSettings.pwd != null)
			{
				userPwd.text = GameSettings.pwd;
			}
			//游戏事件

			EventDispatcher.Instance().RegistEventListener("OnCreateUserSucess",OnCreateUserSucess);
			EventDispatcher.Instance().RegistEventListener("OnCreateUserFalse",OnCreateUserFalse);
			EventDispatcher.Instance().RegistEventListener("OnLoginSucess",OnLoginSucess);
			EventDispatcher.Instance().RegistEventListener("OnLoginFalse",OnLoginFalse);
			EventDispatcher.Instance ().RegistEventListener ("CheckVersionSucess",CheckVersionSucess);
			EventDispatcher.Instance ().RegistEventListener ("CheckVersionFalse",CheckVersionFalse);
			EventDispatcher.Instance().RegistEventListener("OnChangePwdResult",ChangePwdResult);
			EventDispatcher.Instance ().RegistEventListener ("OnGetServerList",GetServerListResult);
			// The spinner runs until ShowLoginButton or OnLoginFalse hides it.
			ShowLoading();
		}

		//创建loading动画
		void CreateLoadingTween()
		{
            if (loadingImg != null)
            {
				// Fill goes from full to 0 over 1.5 s, linear, looping forever back and forth.
				// Each loop step flips fillClockwise, so the arc changes direction at each turn.
				// The tween is built paused and the image hidden until ShowLoading.
				loadingImg.DOFillAmount(0,1.5f).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo).OnStepComplete(()=>
				{
					loadingImg.fillClockwise = !loadingImg.fillClockwise;
				}).Pause();
				loadingImg.enabled = false;
            }
		}

        void ShowLoading()
        {
            if (loadingImg != null)
            {
                loadingImg.enabled = true;
				// PlayAll and PauseAll affect every DOTween tween, not just the spinner.
				DOTween.PlayAll();
			}
		}
		
		void HideLoading()
        {
            if (loadingImg != null)
            {
				loadingImg.enabled = false;
				DOTween.PauseAll();
			}
		}
		
		void OnLoginSucess(EventBase eb)
		{
			
			// The event value is expected to be a Users object; another type would make this cast
			// throw.
			GameSettings.User = (Users)eb.eventValue;
			Debug.Log("获取用户ID为：" + GameSettings.User.Userid);
			// Moves to character selection; this handler does not hide the spinner.
			Application.LoadLevelAsync("GameSelCharactorPhone");
		}
		
		void OnLoginFalse(EventBase eb)
		{
			HideLoading();
			btnLogin.SetActive (true);
		}


		void CheckVersionSucess(EventBase eb)
		{
			ischeckVersion = true;
			GameSettings.versionRight = true;
			Debug.Log ("版本正确");
			// The first success asks for the server list. Later successes, such as after a
			// reconnect, only show the login button after 0.5 s, because the dropdown already
			// exists.
			if (loadServerList == false)
			{
				Game.SendMessage(Operations.GetServerList());
				loadServerList = true;
			}
			else
			{
				try
				{
					this.Invoke("ShowLoginButton",0.5f);
				}
				catch{}
			}
		}

		void CheckVersionFalse(EventBase eb)
		{
			ischeckVersion = false;
			GameSettings.versionRight = false;
		}

		void OnCreateUserSucess(EventBase eb)
		{
			//提示创建用户成功
			loginUI.SetActive(true);
			createUserUI.SetActive(false);
			// The submit button was hidden when the request was sent; both result handlers show it
			// again.
			btnCreateUser.SetActive(true);
			UnitySingleton<FlotingTextPanel>.Instance.Emit("创建用户成功!");
		}
		
		void OnCreateUserFalse(EventBase eb)
		{
			//提示创建用户失败
			btnCreateUser.SetActive(true);
			UnitySingleton<FlotingTextPanel>.Instance.Emit("创建账号失败，请更换账号名！");
		}
		
		void ChangePwdResult(EventBase eb)
		{
			// The event value must be a bool here.
			if ((bool)eb.eventValue)
			{
				//成功
				UnitySingleton<FlotingTextPanel>.Instance.Emit("密码更新成功！");
			}
			else
			{
				UnitySingleton<FlotingTextPanel>.Instance.Emit("密码更新失败！");
			}
		}
		
		void GetServerListResult(EventBase eb)
		{
            Debug.Log("获取服务器列表");
            // A value that is not a List<ServerList> becomes null, and the dropdown is skipped,
            // but the login button is still scheduled 1 s later.
            serverList = eb.eventValue as List<ServerList>;
            if (serverList != null)
            {
                CreateDDLServer();
            }
			this.Invoke("ShowLoginButton",1f);
		}

		//显示登陆按钮
		void ShowLoginButton()
		{
			HideLoading();
			btnLogin.SetActive (true);
			//游客登录按钮创建用户按钮是否显示
			if(GameSettings.firstLoad == false)
			{
				btnGuestLogin.SetActive (true);
				createUser.SetActive (true);
			}
			else
			{
				btnGuestLogin.SetActive (false);
				createUser.SetActive (false);
			}
		}

		//更新游戏滴答
		void Update()
		{
			// Processes queued events once per frame; without it no login or network result
			// handler would run.
			EventDispatcher.Instance().OnTick();
		}
		
		void OnGUI()
		{
		}
		
		//登陆处理
		public void OnLogin()
		{
			// Stops early without a connection and writes the notice to lblMessage rather than the
			// floating text.
			if (Game.isConnected == false)
			{
				this.lblMessage.text = "请检查网络连接！";
				return;
			}
			
			string uname = userName.text;
			string upwd = userPwd.text;
			GameSettings.outMsg = string.Empty;  
			// Both fields must be non-empty; otherwise a floating message asks for account and
			// password.
			if (uname != string.Empty && upwd != string.Empty)
            {
				Game.SendMessage(Operations.UserLogin(new Users(){ Uemail=uname, Upwd=upwd }));
				GameSettings.uemail = uname;
				GameSettings.pwd = upwd;
				//如果第一次就隐藏注册按钮和游客按钮
				GameSettings.firstLoad = true;
				btnLogin.SetActive(false);
				ShowLoading();
				GameSettings.isRemanberName = true;
				//保存配置文件
				GameSettings.SaveXMLSettings();
				GameSettings.uemail = uname;
				GameSettings.pwd = upwd;
			}
			else
			{
				UnitySingleton<FlotingTextPanel>.Instance.Emit("账号密码不能为空！");
			}

		}

		public void OnGuestLogin()
		{
			Debug.Log("游客登陆:");
			if (Game.isConnected == false)
			{
				this.lblMessage.text = "请检查网络连接！";
				return;
			}

			//生成游客账号和密码
            string guestName = "G" + System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString() + System.DateTime.Now.Day.ToString() +
                System.DateTime.Now.Hour.ToString() + System.DateTime.Now.Minute.ToString() + System.DateTime.Now.Second.ToString()
                + System.DateTime.Now.Millisecond.ToString();
            string guestPwd = CreateGuestPassword(6);
			//生成游客的时候提示记住账号密码
			UnitySingleton<FlotingTextPanel>.Instance.Emit ("请记住您的密码：" + guestPwd);

			userName.text=guestName;
			userPwd.text=guestPwd;
			

			// Sent as a guest login instead of a normal login, with the same settings updates and
			// save that OnLogin does.
			Game.SendMessage(Operations.GuestUserLogin(new Users(){ Uemail = guestName, Upwd = guestPwd }));
			GameSettings.uemail = guestName;
			GameSettings.pwd = guestPwd;
			btnLogin.SetActive(false);
			ShowLoading();
			GameSettings.isRemanberName = true;
			GameSettings.firstLoad = true;
			//保存配置文件
			GameSettings.SaveXMLSettings();
			GameSettings.uemail = guestName;
			GameSettings.pwd = guestPwd;
		}

		//生成随机数字密码
		private static string CreateGuestPassword(int length)
		{
			// Draws random bytes one at a time and keeps only values below 250. That is 25 full
			// sets of ten, so byte % 10 gives each digit equal odds. For example, 137 adds '7' and
			// 252 is discarded and drawn again.
			RandomNumberGenerator rng = RandomNumberGenerator.Create();
			System.Text.StringBuilder sb = new System.Text.StringBuilder(length);
			byte[] buffer = new byte[1];
			while (sb.Length < length)
			{
				rng.GetBytes(buffer);
				if (buffer[0] < 250)
				{
					sb.Append((char)('0' + buffer[0] % 10));
				}
			}
			return sb.ToString();
		}

		//创建用户显示创建框
		public void OnCreateNewUser()
		{
			if(createUserUI == null)
			{
				return;
			}
			loginUI.SetActive(false);
			createUserUI.SetActive(true);
		}

		//创建用户
		public void OnCreateNewUserSubmit()
		{
			// With no connection this returns without any message.
			if(Game.isConnected == false)
			{
				return;
			}

			// Checks run in a fixed order (agreement toggle, account name, password,
			// confirmation), and only the first failure is shown.
			if(tgxieyi.isOn == false)
			{
				UnitySingleton<FlotingTextPanel>.Instance.Emit("请阅读隐私协议并勾选！");
				return;
			}

			if(createUserName.text == string.Empty)
			{
				UnitySingleton<FlotingTextPanel>.Instance.Emit("账号需要填写！");
				return;
			}
			if(createUserPwd.text == string.Empty)
			{
				UnitySingleton<FlotingTextPanel>.Instance.Emit("密码需要填写！");
				return;
			}
			if(createUserPwd.text != createUserComfirmPwd.text)
			{
				Debug.Log("两次密码不一致");
				UnitySingleton<FlotingTextPanel>.Instance.Emit("两次密码不一致！");
				return;
			}
			//发送创建消息

			Users u = new Users();
			u.Uemail = createUserName.text;
			u.Upwd = createUserPwd.text;
			// Ustate 2 marks the account as created from the client.
			u.Ustate = 2;  //客户端创建标识为2

			// Stores the new credentials now, but they are saved to disk only on a later login.
			GameSettings.uemail = createUserName.text;
			GameSettings.pwd = createUserPwd.text;
			Game.SendMessage(Operations.CreateNewUser(u));
			// Hidden to block repeat submits until a create result event shows it again.
			btnCreateUser.SetActive(false);
		}

		//关闭创建新账号页面
		public void OnCreateNewUserClose()
		{
			loginUI.SetActive(true);
			createUserUI.SetActive(false);
		}

		//显示修改密码UI
		public void ShowChangePwdUI()
		{
			changePwdUI.SetActive(true);
		}

		public void HideChangePwdUI()
		{
			changePwdUI.SetActive (false);
		}
		//提交修改密码
		public void ChangePwdSubmit()
		{
			// Sends account, new password and confirmation as they are, with no local checks; the
			// result arrives as OnChangePwdResult.
			Game.SendMessage(Operations.ChangeUserPwd(new Users(){ Uemail=cuserName.text, Upwd=cuserPwd.text, RePwd = creuserPwd.text }));
		}

		//公告界面
		public void HideBroadCastUI()
		{
			broadCastUI.SetActive (false);
		}

		public void HideXieyiUI()
		{
			xieyiUI.SetActive(false);
		}
		public void ShowXieyi()
		{
			xieyiUI.SetActive(true);
		}
	}
}
