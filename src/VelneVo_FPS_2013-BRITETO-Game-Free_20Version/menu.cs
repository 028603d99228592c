using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class menu : MonoBehaviour {
	
	//logos
	public Texture2D BriveRaLogo;
	public Texture2D logo_attic;
	public Texture2D logo_garden;
	public Texture2D logo_livingroom;
	public Texture2D logo_pool;
	public Texture2D logo_hills;
	public Texture2D logo_race2;
	public Texture2D logo_attic_off;
	public Texture2D logo_garden_off;
	public Texture2D logo_livingroom_off;
	public Texture2D logo_pool_off;
	public Texture2D logo_hills_off;
	public Texture2D logo_race2_off;
	
	gamemode game;
	
	menus activemenu;
	
	//showroom cars
	public Transform showroom;
	protected float showromroty;
	public GameObject car1;
	public GameObject car2;
	public GameObject car3;
	public GameObject car4;
	public GameObject car5;
	public GameObject car6;
	
	//sound
	public AudioClip click;
	
	//network info
	public class showroomcars{
		public Vector3 initialpos;
		public Quaternion initialrot;
		public GameObject go;
	}
	
	protected showroomcars[] cars; 
	public class houseracersnetplayerinfo{
		public string playername;
		public bool readystatus;
		public bool isserver;
		public NetworkPlayer netplayer;
		
	}
	
	public static List<houseracersnetplayerinfo> netplayers=new List<houseracersnetplayerinfo>();
	public class serverinfo{
		public NetworkPlayer netplayer;
		public string playername;
		public int numclients;
		public int version;
		public string level;
		public int laps;
	}
	
    //network client-server vars
	string serverip;
	serverinfo netserver=new serverinfo();
	float timeServersendinfo;
	bool playerclientready;
	int playerCount;//For debugging purposes so we can see which player is which
	
	//licensing and trial mode
	bool trial;
	
	//license updatecheck
	bool needupdate = true;
	bool updatestarted;
	int availableupdateversion;
	
	void Start () 
	{	
		game=gamemode.none;
		license L=new license();
		
		//check licence
		
		if (!L.verify(PlayerPrefs.GetString("License"))){
			activemenu=menus.license_check;
		}
		else
		{
			activemenu=menus.intro;
		}
		
		HouseRacers.playername=PlayerPrefs.GetString("PlayerName");
		serverip=PlayerPrefs.GetString("serverip");
		netserver.playername="waiting...";
		netserver.numclients=0;
		netserver.level=" unknown";
		netserver.laps=1;
		
		showromroty=0;
		cars=new showroomcars[7];//make the array bigger if you need more cars for the selection
		for(int f=0;f<7;f++){
			cars[f]=new showroomcars(); 
		}
		
		cars[0].initialpos=showroom.transform.position;
		cars[0].initialrot=showroom.transform.rotation;
		cars[0].go=null;
		
		cars[1].initialpos=car1.transform.position;
		cars[1].initialrot=car1.transform.rotation;
		cars[1].go=car1;
		
		cars[2].initialpos=car2.transform.position;
		cars[2].initialrot=car2.transform.rotation;
		cars[2].go=car2;
		
		cars[3].initialpos=car3.transform.position;
		cars[3].initialrot=car3.transform.rotation;
		cars[3].go=car3;
		
		cars[4].initialpos=car4.transform.position;
		cars[4].initialrot=car4.transform.rotation;
		cars[4].go=car4;
		
		cars[5].initialpos=car5.transform.position;
		cars[5].initialrot=car5.transform.rotation;
		cars[5].go=car5;
		
		cars[6].initialpos=car6.transform.position;
		cars[6].initialrot=car6.transform.rotation;
		cars[6].go=car6;
	}
	
	void Update () 
	{
		cx.TakeScreenshot();
	}
	 
	void OnGUI()
	{
		//trial warning
		if (trial){
			drawBuyNow();
		}
		
		drawBriveRaLogo();
		
		//BriveRa link
		GUIStyle briverastyle=new GUIStyle();
		briverastyle.normal.textColor=Color.white;
		Rect myRect=new Rect(0,Screen.height-20,200,20);
		if (GUI.Button(myRect,"www.houseracers.example",briverastyle)){
			Application.OpenURL("http://www.houseracers.example");
		}		
		 
		GUI.skin.label.alignment=TextAnchor.MiddleCenter;
		Rect myRect2=new Rect(Screen.width/2-100,Screen.height-20,200,20);
		GUI.Label(myRect2,"(c) BriveRa srl");
		
		if (activemenu==menus.options){drawOptionsMenu();return;}
		if (activemenu==menus.intro){drawIntroMenu();return;}
		if (activemenu==menus.selectcar){drawSelectCarMenu();return;}
		if (activemenu==menus.selectlevel){drawSelectLevelMenu();return;}
		if (activemenu==menus.selectplayername){drawSelectPlayerName();return;}
		if (activemenu==menus.selectmultiplayertype){drawSelectMultiplayerGame();return;}
		if (activemenu==menus.selectserver){drawServerWindow();return;}
		if (activemenu==menus.selectclient){drawClientWindow();return;}
		if (activemenu==menus.update_check){drawUpdate_Check();return;}
		if (activemenu==menus.update_unavailable){drawUpdate_Unavailable();return;}
		if (activemenu==menus.update_available){drawUpdate_Available();return;}
		if (activemenu==menus.license_check){drawLicense_Check();return;}
		if (activemenu==menus.license_valid){drawLicense_Valid();return;}
		if (activemenu==menus.license_invalid){drawLicense_Invalid();return;}
		if (activemenu==menus.aboutbox){drawAbout();return;}
		if (activemenu==menus.trialwarning){drawTrialWarning();return;}
	}
	
	void drawIntroMenu(){
		int w=100;
		int h=125;
		int x=Screen.width/2-w;
		int y=Screen.height/2-h;
		int bw=w-40;
		int bh=20;
		
		Rect myRect=new Rect(x,y,w*2,h*2);
		GUI.Box(myRect,"House Racers");
		
		Rect singleplayer=new Rect(x+(w-bw),y+40,bw*2,bh);
		if (GUI.Button(singleplayer,"Single Player")){
			audio.PlayOneShot(click);
			game=gamemode.singleplayer;
			activemenu=menus.selectcar;
		}
		if (trial==true){GUI.enabled=false;}
		Rect multiplayerplayer=new Rect(x+(w-bw),y+70,bw*2,bh);
		if (GUI.Button(multiplayerplayer,"Multi Player")){
			audio.PlayOneShot(click);
			activemenu=menus.selectmultiplayertype;
		}
		if (trial==true){GUI.enabled=true;}
		
		Rect options=new Rect(x+(w-bw),y+100,bw*2,bh);
		if (GUI.Button(options,"Options")){
			audio.PlayOneShot(click);
			activemenu=menus.options;
		}
		
		Rect update=new Rect(x+(w-bw),y+130,bw*2,bh);
		if (GUI.Button(update,"Update")){
			audio.PlayOneShot(click);
			activemenu=menus.update_check;
		}
		
		Rect about=new Rect(x+(w-bw),y+160,bw*2,bh);
		if (GUI.Button(about,"About")){
			audio.PlayOneShot(click);
			activemenu=menus.aboutbox;
		}
		
		Rect exitgame=new Rect(x+(w-bw),y+190,bw*2,bh);
		if (GUI.Button(exitgame,"Exit")){
			audio.PlayOneShot(click);
			Application.Quit();
		}
		
		GUI.skin.label.alignment=TextAnchor.MiddleCenter;
		Rect versionlabel=new Rect(x,y+220,w*2,20);
		GUI.Label(versionlabel,"v."+HouseRacers.version);
	}
	
	void drawOptionsMenu(){
		int w=100;
		int h=100;
		int x=Screen.width/2-w;
		int y=Screen.height/2-h;
		int bw=w-40;
		int bh=20;
		
		Rect myRect=new Rect(x,y,w*2,h*2);
		GUI.Box(myRect,"Options");
		
		Rect singleplayer=new Rect(x+(w-bw),y+40,bw*2,bh);
		if (GUI.Button(singleplayer,"Return")){
			audio.PlayOneShot(click);
			activemenu=menus.intro;
		}		
		
		Rect fullscreen=new Rect(x+40,y+70,200,20);
		bool isFullScreen = GUI.Toggle(fullscreen, Screen.fullScreen, "Full screen"); 
		if (isFullScreen != Screen.fullScreen){
			Screen.fullScreen = isFullScreen; 
		}
		
		Rect serveriplabel=new Rect(x+40,y+100,120,20);
		GUI.Label(serveriplabel,"Server IP");
		Rect serveriptext=new Rect(x+40,y+120,120,20);
		serverip=GUI.TextField(serveriptext,PlayerPrefs.GetString("serverip"),16);
		PlayerPrefs.SetString("serverip",serverip);
		
		Rect exitgame=new Rect(x+(w-bw),y+160,bw*2,bh);
		if (GUI.Button(exitgame,"OK")){
			audio.PlayOneShot(click);
			activemenu=menus.intro;
		}
		
	}
	
	void drawSelectCarMenu(){
		showromroty+=Time.deltaTime*20;
		cars[HouseRacers.playerselectedcar].go.transform.position=cars[0].initialpos;
		cars[HouseRacers.playerselectedcar].go.transform.rotation=Quaternion.Euler(0f,showromroty,0f);
		
		Rect selectCarBox=new Rect(Screen.width/2-200,Screen.height-150,400,100); 
		GUI.Box(selectCarBox,"Select Car");
		
		Rect selectCarNextButton=new Rect(selectCarBox.x+selectCarBox.width-100-10,selectCarBox.y+(selectCarBox.height/2)-10,100,20);
		if (GUI.Button(selectCarNextButton,"Next Car")){
			audio.PlayOneShot(click);
			cars[HouseRacers.playerselectedcar].go.transform.position=cars[HouseRacers.playerselectedcar].initialpos;
			cars[HouseRacers.playerselectedcar].go.transform.rotation=cars[HouseRacers.playerselectedcar].initialrot;
			
			HouseRacers.playerselectedcar++; 
			if (HouseRacers.playerselectedcar>6){HouseRacers.playerselectedcar=1;}
		}
		
		Rect selectCarPrevButton=new Rect(selectCarBox.x+10,selectCarBox.y+(selectCarBox.height/2)-10,100,20);
		if (GUI.Button(selectCarPrevButton,"Prev Car")){
			audio.PlayOneShot(click);
			cars[HouseRacers.playerselectedcar].go.transform.position=cars[HouseRacers.playerselectedcar].initialpos;
			cars[HouseRacers.playerselectedcar].go.transform.rotation=cars[HouseRacers.playerselectedcar].initialrot;
			
			HouseRacers.playerselectedcar--;
			if (HouseRacers.playerselectedcar<1){HouseRacers.playerselectedcar=6;}
		}
		
		//in trial disable cars except the first
		if (trial==true && HouseRacers.playerselectedcar!=1){
			GUI.enabled=false;
		}
		Rect okButton=new Rect(selectCarBox.x+(selectCarBox.width/2)-50,selectCarBox.y+(selectCarBox.height/2)-10,100,20);
		if (GUI.Button(okButton,"OK")){
			audio.PlayOneShot(click);
			cars[HouseRacers.playerselectedcar].go.transform.position=cars[HouseRacers.playerselectedcar].initialpos;
			cars[HouseRacers.playerselectedcar].go.transform.rotation=cars[HouseRacers.playerselectedcar].initialrot;
			
			if (game==gamemode.singleplayer){ activemenu=menus.selectlevel;}
			if (game==gamemode.multiplayer_server){ activemenu=menus.selectlevel;}
			if (game==gamemode.multiplayer_client){ activemenu=menus.selectplayername;}
		}
		GUI.enabled=true;
		
		Rect exitButton=new Rect(selectCarBox.x+(selectCarBox.width/2)-50,selectCarBox.y+selectCarBox.height-30,100,20);
		if (GUI.Button(exitButton,"Exit")){
			audio.PlayOneShot(click);
			cars[HouseRacers.playerselectedcar].go.transform.position=cars[HouseRacers.playerselectedcar].initialpos;
			cars[HouseRacers.playerselectedcar].go.transform.rotation=cars[HouseRacers.playerselectedcar].initialrot;
			
			game=gamemode.none;
			activemenu=menus.intro;
		}
	}
	void drawSelectLevelMenu(){
		Rect selectLevelBoxBG=new Rect(Screen.width/2-200,Screen.height-210,400,50);
		GUI.Box(selectLevelBoxBG,"");
		
		Rect selectLevelBox=new Rect(Screen.width/2-200,Screen.height-150,400,100);
		
		if (game!=gamemode.singleplayer){
			//disable option change for NPC until offered in premium version
			GUI.enabled=false;
		}
		Rect NpcsLabel=new Rect(selectLevelBoxBG.x+20,selectLevelBoxBG.y+10,160,20);
		GUI.Label(NpcsLabel,"Oponents "+HouseRacers.numAIoponents);
		Rect NpcsSlider=new Rect(selectLevelBoxBG.x+20,selectLevelBoxBG.y+30,160,10);
		HouseRacers.numAIoponents=(int)GUI.HorizontalSlider(NpcsSlider,HouseRacers.numAIoponents,1,5);
		GUI.enabled=true;
		
		Rect LapsLabel=new Rect(selectLevelBoxBG.x+20+200,selectLevelBoxBG.y+10,160,20);
		GUI.Label(LapsLabel,"Laps "+HouseRacers.numLaps);
		Rect LapsSlider=new Rect(selectLevelBoxBG.x+20+200,selectLevelBoxBG.y+30,160,10);
		HouseRacers.numLaps=(int)GUI.HorizontalSlider(LapsSlider,HouseRacers.numLaps,1,10);
		 
		
		float Mx=Screen.width*10f/100f;
		float Wx=(Screen.width-(Mx*5))/4;
		
		float Rx_pos=Screen.height/2;
		Rx_pos-=5;
		Rx_pos-=Wx;
		Rect B1=new Rect(Mx,Rx_pos,Wx,Wx);
		Rect B2=new Rect(Mx*2+Wx,Rx_pos,Wx,Wx);
		Rect B3=new Rect(Mx*3+Wx*2,Rx_pos,Wx,Wx);
		Rect B4=new Rect(Mx*4+Wx*3,Rx_pos,Wx,Wx);

		Rx_pos+=5+Wx;
		Rect B5=new Rect(Mx,Rx_pos,Wx,Wx);
		Rect B6=new Rect(Mx*2+Wx,Rx_pos,Wx,Wx);
		Rect B7=new Rect(Mx*3+Wx*2,Rx_pos,Wx,Wx);
		Rect B8=new Rect(Mx*4+Wx*3,Rx_pos,Wx,Wx);
		
		Texture2D logoTexture;
		
		if (HouseRacers.playerselectedlevel==HouseRacersLevels.Pool ){logoTexture=logo_pool;} else {logoTexture=logo_pool_off;}
		if (GUI.Button(B1,logoTexture)){HouseRacers.playerselectedlevel=HouseRacersLevels.Pool;}
		
		if (HouseRacers.playerselectedlevel==HouseRacersLevels.Garden ){logoTexture=logo_garden;} else {logoTexture=logo_garden_off;}
		if (GUI.Button(B2,logoTexture)){HouseRacers.playerselectedlevel=HouseRacersLevels.Garden;}
		
		if (HouseRacers.playerselectedlevel==HouseRacersLevels.Attic ){logoTexture=logo_attic;} else {logoTexture=logo_attic_off;}
		if (GUI.Button(B3,logoTexture)){HouseRacers.playerselectedlevel=HouseRacersLevels.Attic;}
		
		if (HouseRacers.playerselectedlevel==HouseRacersLevels.LivingRoom ){logoTexture=logo_livingroom;} else {logoTexture=logo_livingroom_off;}
		if (GUI.Button(B4,logoTexture)){HouseRacers.playerselectedlevel=HouseRacersLevels.LivingRoom;}
		
		if (HouseRacers.playerselectedlevel==HouseRacersLevels.Hills ){logoTexture=logo_hills;} else {logoTexture=logo_hills_off;}
		if (GUI.Button(B5,logoTexture)){HouseRacers.playerselectedlevel=HouseRacersLevels.Hills;}
		
		if (HouseRacers.playerselectedlevel==HouseRacersLevels.Race2 ){logoTexture=logo_race2;} else {logoTexture=logo_race2_off;}
		if (GUI.Button(B6,logoTexture)){HouseRacers.playerselectedlevel=HouseRacersLevels.Race2;}
		
		
		//draw name
		int mymode=0;
		if (HouseRacers.playerselectedlevel==HouseRacersLevels.Pool){mymode=1;}
		if (HouseRacers.playerselectedlevel==HouseRacersLevels.Garden){mymode=2;}
		if (HouseRacers.playerselectedlevel==HouseRacersLevels.Attic){mymode=3;}
		if (HouseRacers.playerselectedlevel==HouseRacersLevels.LivingRoom){mymode=4;}
		if (HouseRacers.playerselectedlevel==HouseRacersLevels.Hills){mymode=5;}
		if (HouseRacers.playerselectedlevel==HouseRacersLevels.Race2){mymode=6;}
		

		Rect modeBox=new Rect((Screen.width/2)-100,(Screen.height/2)-Wx-60,200,40);
		GUI.Box(modeBox,"Level");
		GUIStyle centeredStyle = new GUIStyle();
		centeredStyle.alignment=TextAnchor.MiddleCenter;
		centeredStyle.normal.textColor=Color.white;
		GUI.color=Color.white;
		Rect modelabel=new Rect((Screen.width/2)-100,(Screen.height/2)-Wx-60+10,200,40);
		GUI.Label(modelabel,HouseRacers.HouseRacersLevelsNames[mymode], centeredStyle);
		
		
		GUI.Box(selectLevelBox,"Select Level");
		
		//in trial disable levels except the first
		if (trial==true && HouseRacers.playerselectedlevel!=HouseRacersLevels.LivingRoom){
			GUI.enabled=false;
		}
		Rect okButton=new Rect(selectLevelBox.x+(selectLevelBox.width/2)-50,selectLevelBox.y+(selectLevelBox.height/2)-10,100,20);
		if (GUI.Button(okButton,"Ok!")){
			audio.PlayOneShot(click);
			if (game==gamemode.singleplayer){ activemenu=menus.selectplayername;}
			if (game==gamemode.multiplayer_server){ activemenu=menus.selectplayername;}
		}
		GUI.enabled=true;
		
		Rect exitButton=new Rect(selectLevelBox.x+(selectLevelBox.width/2)-50,selectLevelBox.y+selectLevelBox.height-30,100,20);
		if (GUI.Button(exitButton,"Exit")){
			audio.PlayOneShot(click);
			
			activemenu=menus.intro;
			game=gamemode.none;
		}
		
	}
	
	void drawSelectPlayerName(){
		Rect myRect=new Rect(Screen.width/2-100,Screen.height-195,200,20);
		HouseRacers.playername=GUI.TextField(myRect,HouseRacers.playername,15);
		
		
		Rect selectLevelBox=new Rect(Screen.width/2-200,Screen.height-150,400,100);
		GUI.Box(selectLevelBox,"Select player name");
		string playmode ="noset";
		if (game==gamemode.singleplayer){ playmode="Go!";} else {playmode="Ok";}
		Rect okButton=new Rect(selectLevelBox.x+(selectLevelBox.width/2)-50,selectLevelBox.y+(selectLevelBox.height/2)-10,100,20);
		if (GUI.Button(okButton,playmode)){
			audio.PlayOneShot(click);
			PlayerPrefs.SetString("PlayerName",HouseRacers.playername);
			
			if (game==gamemode.singleplayer){
				if(HouseRacers.playerselectedlevel==HouseRacersLevels.Attic){Application.LoadLevel("attic");}
				if(HouseRacers.playerselectedlevel==HouseRacersLevels.Garden){Application.LoadLevel("garden");}
				if(HouseRacers.playerselectedlevel==HouseRacersLevels.Pool){Application.LoadLevel("pool");}
				if(HouseRacers.playerselectedlevel==HouseRacersLevels.LivingRoom){Application.LoadLevel("livingroom");}
				if(HouseRacers.playerselectedlevel==HouseRacersLevels.Hills){Application.LoadLevel("hills");}
				if(HouseRacers.playerselectedlevel==HouseRacersLevels.Race2){Application.LoadLevel("race2");}
			}
			if (game==gamemode.multiplayer_client){
				Network.Connect(PlayerPrefs.GetString("serverip"),HouseRacers.networkport);
				Network.useNat=false;
				activemenu=menus.selectclient;
			}
			if (game==gamemode.multiplayer_server){
				Network.useNat=false;
				Network.InitializeServer(32,HouseRacers.networkport);
				activemenu=menus.selectserver;
			}
		}
		
		Rect exitButton=new Rect(selectLevelBox.x+(selectLevelBox.width/2)-50,selectLevelBox.y+selectLevelBox.height-30,100,20);
		if (GUI.Button(exitButton,"Exit")){
			audio.PlayOneShot(click);
			
			game=gamemode.none;
			activemenu=menus.intro;
		}
	}
	void drawSelectMultiplayerGame(){
		int w=100;
		int h=100;
		int x=Screen.width/2-w;
		int y=Screen.height/2-h;
		int bw=w-40;
		int bh=20;
		
		Rect myRect=new Rect(x,y,w*2,h*2);
		GUI.Box(myRect,"Multiplayer");
		
		Rect creategame=new Rect(x+(w-bw),y+40,bw*2,bh);
		if (GUI.Button(creategame,"Create")){
			audio.PlayOneShot(click);
			
			game=gamemode.multiplayer_server;
			activemenu=menus.selectcar;
		}
		
		Rect joingame=new Rect(x+(w-bw),y+70,bw*2,bh);
		if (GUI.Button(joingame,"Join")){
			audio.PlayOneShot(click);
			
			game=gamemode.multiplayer_client;
			activemenu=menus.selectcar;
		}
		
		Rect exitgame=new Rect(x+(w-bw),y+160,bw*2,bh);
		if (GUI.Button(exitgame,"Exit")){
			audio.PlayOneShot(click);
			
			game=gamemode.none;
			activemenu=menus.intro;
		}
	}
	void drawServerWindow(){
		Rect selectServerBox=new Rect(Screen.width/2-100,Screen.height/2-100,200,200);
		GUI.Box(selectServerBox,"Clients connected "+netplayers.Count);
		
		if (Time.timeSinceLevelLoad-timeServersendinfo>2f){
			timeServersendinfo=Time.timeSinceLevelLoad;
		}
		
		GUIStyle colorstyle;
		for(int t=0;t<netplayers.Count;t++){
			
			string playername= netplayers[t].playername;
			string readystatus;
			colorstyle=new GUIStyle();
			if (netplayers[t].readystatus==true){
				readystatus = "ready";
				colorstyle.normal.textColor=Color.green;
			}
			else
			{
				readystatus = "not ready";
				colorstyle.normal.textColor=Color.red;
			}
			
			Rect playerLabel=new Rect(selectServerBox.x+20,selectServerBox.y+40+20*t,100,20);
			GUI.Label(playerLabel,playername);
			Rect readyLabel=new Rect(selectServerBox.x+100+20,selectServerBox.y+40+20*t,100,20);
			GUI.Label(readyLabel,readystatus,colorstyle);
		}
		
		Rect okButton=new Rect(selectServerBox.x+(selectServerBox.width/2)-50,selectServerBox.y+selectServerBox.height-30,100,20);
		if (GUI.Button(okButton,"Go!")){
			audio.PlayOneShot(click);
			bool readytoplay=true;
			
			for (int y=0;y<netplayers.Count;y++){
				if (netplayers[y].readystatus==false){
					readytoplay=false;
					break;
				}
			}
			if (readytoplay){
				string levelname="";
				int prefix=0;
				if(HouseRacers.playerselectedlevel==HouseRacersLevels.Attic){levelname="attic";prefix=3;}
				if(HouseRacers.playerselectedlevel==HouseRacersLevels.Garden){levelname="garden";prefix=2;}
				if(HouseRacers.playerselectedlevel==HouseRacersLevels.Pool){levelname="pool";prefix=1;}
				if(HouseRacers.playerselectedlevel==HouseRacersLevels.LivingRoom){levelname="livingroom";prefix=4;}
				if(HouseRacers.playerselectedlevel==HouseRacersLevels.Hills){levelname="hills";prefix=5;}
				if(HouseRacers.playerselectedlevel==HouseRacersLevels.Race2){levelname="race2";prefix=6;}
				Network.RemoveRPCsInGroup(0);
				Network.RemoveRPCsInGroup(1);
				prefix=1;
				networkView.RPC("RPC_GoLevel", RPCMode.All, levelname, prefix);
			}
		}
		
		Rect selectclientbox=new Rect(Screen.width/2-200,Screen.height-150,400,100);	
		GUI.Box(selectclientbox,"Waiting for clients...");
		
		string serveripstring="Server IP ";
		serveripstring+=Network.player.ipAddress;
		GUI.skin.label.alignment=TextAnchor.MiddleCenter;
		Rect serveriplabel=new Rect(selectclientbox.x,selectclientbox.y+30,400,20);
		GUI.Label(serveriplabel,serveripstring);
		
		Rect exitButton=new Rect(selectclientbox.x+(selectclientbox.width/2)-50,selectclientbox.y+selectclientbox.height-30,100,20);
		if (GUI.Button(exitButton,"Exit")){
			audio.PlayOneShot(click);
			
			activemenu=menus.intro;
			game=gamemode.none;
			Network.Disconnect();
		}
	}
	
	void drawClientWindow(){
		GUI.skin.label.alignment=TextAnchor.MiddleCenter;
		
		Rect selectServerBox=new Rect(Screen.width/2-100,Screen.height/2-100,200,200);
		GUI.Box(selectServerBox,"Server");
		
		bool oldready=playerclientready;
		
		Rect servernameLabel=new Rect(selectServerBox.x,selectServerBox.y+40,200,20);
		GUI.Label(servernameLabel,"Server Name = "+netserver.playername);
		Rect playersONserverLabel=new Rect(selectServerBox.x,selectServerBox.y+60,200,20);
		GUI.Label(playersONserverLabel,"Clients connected = "+netserver.numclients);
		Rect serverlevelLabel=new Rect(selectServerBox.x,selectServerBox.y+80,200,20);
		GUI.Label(serverlevelLabel,"Level = "+netserver.level);
		Rect serverlapsLabel=new Rect(selectServerBox.x,selectServerBox.y+100,200,20);
		GUI.Label(serverlapsLabel,"Laps = "+netserver.laps);
		Rect serverversionLabel=new Rect(selectServerBox.x,selectServerBox.y+120,200,20);
		GUI.Label(serverversionLabel,"Version = "+netserver.version);
		
		Rect okButton=new Rect(selectServerBox.x+(selectServerBox.width/2)-50,selectServerBox.y+selectServerBox.height-30,200,20);
		playerclientready=GUI.Toggle(okButton,playerclientready,"Ready!");
		
		if(oldready!=playerclientready){
			networkView.RPC("RPC_playersendinfo",RPCMode.Server, Network.player, playerclientready, HouseRacers.playername);
		}
		
		
		Rect selectclientbox=new Rect(Screen.width/2-200,Screen.height-150,400,100);	
		GUI.Box(selectclientbox,"Waiting for server...");
		
		Rect exitButton=new Rect(selectclientbox.x+(selectclientbox.width/2)-50,selectclientbox.y+selectclientbox.height-30,100,20);
		if (GUI.Button(exitButton,"Exit")){
			audio.PlayOneShot(click);
			
			activemenu=menus.intro;
			game=gamemode.none;
			Network.Disconnect();
		}
		
	}
	
	
	void OnPlayerDisconnected (NetworkPlayer player)
	{
		Debug.Log("Clean up after player " + player);
		
		for(int t=0;t<netplayers.Count;t++){
			if (netplayers[t].netplayer==player){
				 netplayers.Remove( netplayers[t]);
			}
		}
		
		Network.RemoveRPCs(player);
		Network.DestroyPlayerObjects(player);
	}
	
	
	//server client info update
	
	[RPC]
	void RPC_playersendinfo(NetworkPlayer player, bool ready, string name){
		//executed on server - update player's info on server
		
		if (Network.isServer){
			
			
			for(int t=0;t<netplayers.Count;t++){
				if (netplayers[t].netplayer==player){
					 netplayers[t].playername=name;
					 netplayers[t].readystatus=ready;
				}
			}
			
		}
	}
	
	[RPC]
	void RPC_serversendinfo(NetworkPlayer server, string name, int numclients, int version, string level, int laps){
		//executed on client - update server's info on client
		if (Network.isClient){
			netserver.playername=name;
			netserver.netplayer=server;
			netserver.numclients=numclients;
			netserver.version=version;
			netserver.level=level;
			netserver.laps=laps;
			
			HouseRacers.numLaps=netserver.laps;
		}
	}
	
	
	
	void OnServerInitialized(){
		Debug.Log("Server initialized and ready"+Network.player.ipAddress);
	}
	
	void OnConnectedToServer(){
		Debug.Log("Connected to server");
		//send info to server
		networkView.RPC("RPC_playersendinfo",RPCMode.Server, Network.player, playerclientready, HouseRacers.playername);
		
	}
	
	void OnFailedToConnect (NetworkConnectionError error)
	{
		Debug.Log("Could not connect to server: "+ error);
	}
	
	void OnDisconnectedFromServer (NetworkDisconnection info)
	{
		if (Network.isServer)
			Debug.Log("Local server connection disconnected");
		else
			if (info == NetworkDisconnection.LostConnection)
				Debug.Log("Lost connection to the server");
		else
			Debug.Log("Successfully diconnected from the server");
	}
	
	
	void OnPlayerConnected(NetworkPlayer player) {
		
		Debug.Log("Player " + playerCount + " connected from " + player.ipAddress + ":" + player.port);
		if (Network.connections.Length>4){
			Network.CloseConnection(player, true);
			return;
		}
		
		//add to player list
		bool found=false;
		for(int t=0;t<netplayers.Count;t++){
			if (netplayers[t].netplayer==player){
				 found=true;
			}
		}
		if (found==false){
			houseracersnetplayerinfo myhouseracersnetplayer = new houseracersnetplayerinfo();
			myhouseracersnetplayer.netplayer=player;
			myhouseracersnetplayer.playername="waiting...";
			myhouseracersnetplayer.readystatus=false;
			netplayers.Add( myhouseracersnetplayer );
		}
		
		
		string levelname="";
		if(HouseRacers.playerselectedlevel==HouseRacersLevels.Attic){levelname="Attic";}
		if(HouseRacers.playerselectedlevel==HouseRacersLevels.Garden){levelname="Garden";}
		if(HouseRacers.playerselectedlevel==HouseRacersLevels.LivingRoom){levelname="Living Room";}
		if(HouseRacers.playerselectedlevel==HouseRacersLevels.Pool){levelname="Pool";}
		if(HouseRacers.playerselectedlevel==HouseRacersLevels.Hills){levelname="Hills";}
		if(HouseRacers.playerselectedlevel==HouseRacersLevels.Race2){levelname="Valley";}
		
		networkView.RPC("RPC_serversendinfo",RPCMode.Others, Network.player, HouseRacers.playername, Network.connections.Length, HouseRacers.version, levelname, HouseRacers.numLaps);
	
	}
	
	
	[RPC]
	void RPC_GoLevel(string levelname, int levelprefix){
		Network.SetSendingEnabled(0, false);	
		Network.isMessageQueueRunning = false;
		Network.SetLevelPrefix(levelprefix);
		Application.LoadLevel(levelname);
		
		StartCoroutine(sleep());
		
		Network.isMessageQueueRunning = true;
		Network.SetSendingEnabled(0, true);
	}
	
	IEnumerator sleep()
	{
	    yield return new WaitForSeconds(3);
	}
	
	void drawLicense_Check(){
		Rect selectServerBox=new Rect(Screen.width/2-200,(Screen.height/2-120),400,120);
		GUI.Box(selectServerBox,"License");
		
		Rect LicenseLabel=new Rect(selectServerBox.x+20,selectServerBox.y+30,200,20);
		GUI.Label(LicenseLabel,"Please enter your License");
		
		Rect licenseText=new Rect(selectServerBox.x+20,selectServerBox.y+55,360,20);
		string keyphrase= GUI.TextField(licenseText,PlayerPrefs.GetString("License"));
		PlayerPrefs.SetString("License",keyphrase);
		
		
		
		
		//ok
		Rect okButton=new Rect(selectServerBox.x+(selectServerBox.width/2)-50,selectServerBox.y+85,100,20);
		if (GUI.Button(okButton,"Ok")){
			audio.PlayOneShot(click);
			license L=new license();
			if (L.verify(keyphrase)){
				activemenu=menus.license_valid;
			} else {
				activemenu=menus.license_invalid;
			}
		}
		
		
		//trial
		Rect trialButton=new Rect(selectServerBox.x+20,selectServerBox.y+85,100,20);
		if (GUI.Button(trialButton,"Trial")){
			audio.PlayOneShot(click);
			trial=true;
			activemenu=menus.trialwarning;
		}	
	}
	
	void drawLicense_Valid(){
		Rect selectServerBox=new Rect(Screen.width/2-200,(Screen.height/2-120),400,120);
		GUI.Box(selectServerBox,"License Valid");
		
		GUI.skin.label.alignment=TextAnchor.MiddleCenter;
		Rect LabelL=new Rect(selectServerBox.x,selectServerBox.y+35,400,20);
		GUI.Label(LabelL,"Thank you for purchasing House Racers!");
		
		//ok
		Rect okButton=new Rect(selectServerBox.x+(selectServerBox.width/2)-50,selectServerBox.y+85,100,20);
		if (GUI.Button(okButton,"Ok")){
			audio.PlayOneShot(click);
			activemenu=menus.intro;
		}
	}
	
	void drawLicense_Invalid(){
		Rect selectServerBox=new Rect(Screen.width/2-200,(Screen.height/2-120),400,120);
		GUI.Box(selectServerBox,"License Invalid");
		
		GUI.skin.label.alignment=TextAnchor.MiddleCenter;
		Rect LicenseValidLabel=new Rect(selectServerBox.x,selectServerBox.y+35,400,20);
		GUI.Label(LicenseValidLabel,"Your license is invalid, please contact us.");
		
		//ok
		Rect okButton=new Rect(selectServerBox.x+(selectServerBox.width/2)-50,selectServerBox.y+85,100,20);
		if (GUI.Button(okButton,"Ok")){
			audio.PlayOneShot(click);
			Application.Quit();
		}
	}
	
	void LoadUpdate(){
		updatestarted=true;
		string url = "http://www.houseracers.example/update/houseracers.xml";
		WWW www=new WWW(url);
		
		// wait for download to complete
		while (www.isDone==false)
		{
			Debug.Log("checking.. is done="+www.isDone);
		}
		
		
		Debug.Log("is done="+www.isDone);
		Debug.Log("www error="+www.error);
		Debug.Log("www data="+www.data);
		
		if (www.error == null)
		{
			string text = www.data;
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(text);
			XmlNode node = doc.GetElementsByTagName("HouseRacers")[0];
			Debug.Log("XML-"+(node != null ? node.OuterXml : ""));
			if (node != null)
			{
				availableupdateversion=int.Parse(node.FirstChild.InnerText);
				Debug.Log("version="+node.FirstChild.InnerText);
				if (availableupdateversion>HouseRacers.version){
					needupdate=true;
				} else {
					needupdate=false;
				}
			}
		}
		else
		{
			needupdate=false;
			Debug.Log("ERROR: "+www.error);
		}
		
		www.Dispose();
		www=null;
	}
	
	void drawUpdate_Check(){
		Rect selectServerBox=new Rect(Screen.width/2-200,(Screen.height/2-120),400,120);
		GUI.Box(selectServerBox,"Checking for update...");
		
		GUI.skin.label.alignment=TextAnchor.MiddleCenter;
		Rect LabelL=new Rect(selectServerBox.x,selectServerBox.y+35,400,20);
		GUI.Label(LabelL,"Please wait..");
		
		//ok
		Rect okButton=new Rect(selectServerBox.x+(selectServerBox.width/2)-50,selectServerBox.y+85,100,20);
		if (GUI.Button(okButton,"Later")){
			activemenu=menus.intro;
			updatestarted=false;
		}
		
		if (updatestarted==false){LoadUpdate();}
		
		if (needupdate==true){
			activemenu=menus.update_available;
			updatestarted=false;
		} else {
			activemenu=menus.update_unavailable;
			updatestarted=false;
		}
		
	}
	
	void drawUpdate_Available(){
		Rect selectServerBox=new Rect(Screen.width/2-200,(Screen.height/2-120),400,120);
		GUI.Box(selectServerBox,"Checking for update...");
		
		GUI.skin.label.alignment=TextAnchor.MiddleCenter;
		Rect LabelL=new Rect(selectServerBox.x,selectServerBox.y+35,400,20);
		GUI.Label(LabelL,"Update v."+availableupdateversion+" available.");
		
		//updatenow
		Rect updatenowButton=new Rect(selectServerBox.x+(selectServerBox.width/2)-50-100,selectServerBox.y+85,100,20);
		if (GUI.Button(updatenowButton,"Update Now")){
			audio.PlayOneShot(click);
			Application.OpenURL("http://www.houseracers.example");
			Application.Quit();
		}
		
		//later
		Rect laterButton=new Rect(selectServerBox.x+(selectServerBox.width/2)-50+100,selectServerBox.y+85,100,20);
		if (GUI.Button(laterButton,"Later")){
			audio.PlayOneShot(click);
			activemenu=menus.intro;
		}
	}
	
	void drawUpdate_Unavailable(){
		Rect selectServerBox=new Rect(Screen.width/2-200,(Screen.height/2-120),400,120);
		GUI.Box(selectServerBox,"Checking for update...");
		
		GUI.skin.label.alignment=TextAnchor.MiddleCenter;
		Rect LabelL=new Rect(selectServerBox.x,selectServerBox.y+35,400,20);
		GUI.Label(LabelL,"No update available or no internet connexion");
		
		//ok
		Rect okButton=new Rect(selectServerBox.x+(selectServerBox.width/2)-50,selectServerBox.y+85,100,20);
		if (GUI.Button(okButton,"Ok")){
			audio.PlayOneShot(click);
			activemenu=menus.intro;
		}
	}
	
	void drawAbout(){
		Rect selectServerBox=new Rect(Screen.width/2-200,(Screen.height/2-210),400,420);
		GUI.Box(selectServerBox,"About");
		int ypos=35;
		
		GUI.skin.label.alignment=TextAnchor.MiddleCenter;
		Rect LabelL1=new Rect(selectServerBox.x,selectServerBox.y+ypos,400,20);
		GUI.Label(LabelL1,"BriveRa srl");
		ypos+=35;
		
		Rect LabelL2=new Rect(selectServerBox.x,selectServerBox.y+ypos,400,20);
		GUI.Label(LabelL2,"House Racers Team");
		ypos+=35;
		
		Rect LabelL3=new Rect(selectServerBox.x,selectServerBox.y+ypos,400,20);
		GUI.Label(LabelL3,"Programming");
		ypos+=15;
		Rect LabelL3b=new Rect(selectServerBox.x,selectServerBox.y+ypos,400,20);
		GUI.Label(LabelL3b,"Sam Porter");
		ypos+=35;
		Rect LabelL5=new Rect(selectServerBox.x,selectServerBox.y+ypos,400,20);
		GUI.Label(LabelL5,"Graphics");
		ypos+=15;
		Rect LabelL5f=new Rect(selectServerBox.x,selectServerBox.y+ypos,400,20);
		GUI.Label(LabelL5f,"Lee Jordan");
		ypos+=15;
		Rect LabelL5a=new Rect(selectServerBox.x,selectServerBox.y+ypos,400,20);
		GUI.Label(LabelL5a,"Kim Porter");
		ypos+=15;
		Rect LabelL5b=new Rect(selectServerBox.x,selectServerBox.y+ypos,400,20);
		GUI.Label(LabelL5b,"Sam Porter");
		ypos+=35;
		
		
		Rect LabelL6=new Rect(selectServerBox.x,selectServerBox.y+ypos,400,20);
		GUI.Label(LabelL6,"Music");
		ypos+=15;
		Rect LabelL6b=new Rect(selectServerBox.x,selectServerBox.y+ypos,400,20);
		GUI.Label(LabelL6b,"Chris Walker");
		ypos+=35;
		
		Rect LabelL7=new Rect(selectServerBox.x,selectServerBox.y+ypos,400,20);
		GUI.Label(LabelL7,"Special Thanks");
		ypos+=15;
		Rect LabelL7b=new Rect(selectServerBox.x,selectServerBox.y+ypos,400,20);
		GUI.Label(LabelL7b,"Anna,Ben,Carl,Dora,Emil,Fay,Gus");
		ypos+=15;
		Rect LabelL7b2=new Rect(selectServerBox.x,selectServerBox.y+ypos,400,20);
		GUI.Label(LabelL7b2,"Hana,Ivo,Jan,Kira,Lena");
		ypos+=15;
		Rect LabelL7c=new Rect(selectServerBox.x,selectServerBox.y+ypos,400,20);
		GUI.Label(LabelL7c,"Max,Nia,Otto");
		ypos+=15;
		Rect LabelL7d=new Rect(selectServerBox.x,selectServerBox.y+ypos,400,20);
		GUI.Label(LabelL7d,"Pia & Quin");
		ypos+=15;
		Rect LabelL7e=new Rect(selectServerBox.x,selectServerBox.y+ypos,400,20);
		GUI.Label(LabelL7e,"...and many others!");
		ypos+=15;
		
		//ok
		Rect okButton=new Rect(selectServerBox.x+(selectServerBox.width/2)-50,selectServerBox.y+390,100,20);
		if (GUI.Button(okButton,"Ok")){
			audio.PlayOneShot(click);
			activemenu=menus.intro;
		}
	}
	
	void drawTrialWarning(){
		Rect selectServerBox=new Rect(Screen.width/2-200,(Screen.height/2-120),400,120);
		GUI.Box(selectServerBox,"Trial Mode");
		
		GUI.skin.label.alignment=TextAnchor.MiddleCenter;
		Rect LabelL=new Rect(selectServerBox.x,selectServerBox.y+35,400,20);
		GUI.Label(LabelL,"Game is running in trial mode, features are disabled");
		
		//ok
		Rect okButton=new Rect(selectServerBox.x+(selectServerBox.width/2)-50,selectServerBox.y+85,100,20);
		if (GUI.Button(okButton,"Ok")){
			audio.PlayOneShot(click);
			activemenu=menus.intro;
		}
		
		//buy now
		Rect buyButton=new Rect(selectServerBox.x+20,selectServerBox.y+85,100,20);
		if (GUI.Button(buyButton,"Buy Now")){
			audio.PlayOneShot(click);
			Application.OpenURL("http://www.houseracers.example/houseracers.html");
		}
	}
	
	void drawBriveRaLogo(){
		int xlogo=BriveRaLogo.width;
		int ylogo=BriveRaLogo.height;
		
		float logoratio=(float)xlogo/(float)ylogo;
		float mydesiredwidth=Screen.width*15f/100f;
		float mydesiredheight=mydesiredwidth/logoratio;
		Rect briveralogoRect2=new Rect(Screen.width-(int)mydesiredwidth,(Screen.height-mydesiredheight),(int)mydesiredwidth,(int)mydesiredheight);
		Rect myuv=new Rect(0,0,1,1);
		GUIx.DrawTexture(briveralogoRect2,myuv,BriveRaLogo);
	}
	
	public void drawBuyNow(){
		Rect selectServerBox=new Rect(20,Screen.height-150,140,60);
		GUI.Box(selectServerBox,"Trial Mode");
		
		//buy now
		Rect buyButton=new Rect(selectServerBox.x+(selectServerBox.width/2)-50,selectServerBox.y+(selectServerBox.height/2),100,20);
		if (GUI.Button(buyButton,"Buy Now")){
			audio.PlayOneShot(click);
			Application.OpenURL("http://www.houseracers.example/houseracers.html");
		}
		
		//sales
		Rect saleBox=new Rect(Screen.width-320,Screen.height-150,300,60);
		GUI.Box(saleBox,"Special offer for end of the year");
		Rect saleLabel=new Rect(Screen.width-320,(Screen.height-150)+10,300,60);
		GUI.Label(saleLabel,"House Racers is ONLY $4.95 !");
		
		
	}
	
}
