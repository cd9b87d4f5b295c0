/*
 * Runs one match scene: Awake resets the match-wide static state, loads saved data and announces
 * the local player's name, either by buffered RPC or, offline, by a direct call. Start looks up
 * the HUD objects by name, sets the ready and round clocks, and on a host or local game loads the
 * map and sends its sizes to the clients. Each frame the player is held inside the map and a
 * pending respawn counts down. RPC methods carry readiness, clock sync, chunk blocks, dropped
 * items and game over between server and clients. Most state sits in public static fields and
 * behind SP, and Start needs what Awake set up (SP, player_obj, playerList).
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

[System.Serializable]
public partial class flexi_mine_controller : MonoBehaviour {

[System.NonSerialized]
public static bool is_admin;
int astar_chunk_x;
int astar_chunk_z;
/// <summary>
/// Set in Awake to the object this controller sits on.
/// </summary>
[System.NonSerialized]
public static GameObject static_go;
/// <summary>
/// Set in Awake to this object's own flexi_mine_controller component, i.e. the running instance.
/// </summary>
[System.NonSerialized]
public static flexi_mine_controller SP;
/// <summary>
/// Reset to 0 in Start; exec_map_scan stores it as the time of the last scan.
/// </summary>
[System.NonSerialized]
static float passed_time;

/// <summary>
/// True until exec_map_scan runs; Start sets it again for each new match.
/// </summary>
[System.NonSerialized]
static bool need_scan = true;
[System.NonSerialized]
static bool is_map_changed;
[System.NonSerialized]
static float last_map_scan_time;
[System.NonSerialized]
static int map_scan_interval = 120;

[System.NonSerialized]
public static int current_set_block = 1;
[System.NonSerialized]
public static int current_cursor_index = 1;

[System.NonSerialized]
public static int chunk_view_range = 5;
[System.NonSerialized]
public static int chunk_destroy_range = 7;

[System.NonSerialized]
public static bool is_load_map = true;
[System.NonSerialized]
public static bool is_first_load = true;
[System.NonSerialized]
public static int CHUNK_UPD_DIS = 3;
/// <summary>
/// One node per TellOurName call, removed by OnPlayerDisconnected; Awake and clear_static_vals
/// start it over empty. Its count is the number of players rpc_im_ready waits for.
/// </summary>
[System.NonSerialized]
public static List<FPSPlayerNodeFm> playerList = new List<FPSPlayerNodeFm>();

[System.NonSerialized]
public static GameObject player_obj;
[System.NonSerialized]
public static GameObject player_mesh_obj;
[System.NonSerialized]
public static vp_FPSController player_cont_comp;
[System.NonSerialized]
public static vp_FPSPlayer player_p_comp;
[System.NonSerialized]
public static GameObject player_camera_obj;
[System.NonSerialized]
public static vp_FPSCamera player_camera_comp;
[System.NonSerialized]
public static UserPlayer player_class_obj;

/// <summary>
/// Awake replaces the inspector value with block_prefabs[0] when block shadows are off and
/// block_prefabs[5] when they are on.
/// </summary>
public GameObject i_prefabMultiCube;
public GameObject i_prefabMultiObjCube;
public GameObject i_prefabMultiWaterCube;
public GameObject i_prefabMultiBlockObjCube;
public GameObject i_prefabMultiPreviewObjCube;
public GameObject i_prefabBlockDebri;
public GameObject i_prefabItemBlockDebri;
public GameObject i_prefabSatellite;
public GameObject i_prefabEnemySpawn;
public GameObject i_prefabPlayerSpawn;
public GameObject i_prefabTntGene;
public GameObject i_prefabOilDrum;
public GameObject i_prefabSentryGun;
public GameObject i_prefabPlayerMesh;
public GameObject i_prefabRocket;
public GameObject i_prefabGrenade;
public GameObject i_prefabGrenadeLauncher;
public GameObject i_prefabBulletLine;
public GameObject i_prefabTitan;
public GameObject i_prefabGuiMultiCube;
public GameObject i_prefabTitanFire;

public GameObject i_prefabMsg;
public GameObject i_prefabMsgRed;
public GameObject i_prefabMsgGreen;
public GameObject i_prefabMsgBlue;

public GameObject i_prefabBigMsgRed;
public GameObject i_prefabBigMsgGreen;
public GameObject i_prefabBigMsgBlue;
public GameObject i_prefabBELT;
public GameObject i_prefabMine;
public GameObject i_prefabTitanSpawn;
public GameObject i_prefabTitanCallItem;

public GameObject i_prefabItemCapsule;
public GameObject i_prefabItemSpeed;
public GameObject i_prefabItemShield;
public GameObject i_prefabEditBlock;

/// <summary>
/// In edit mode Start makes this object's shooter fire i_prefabEditBlock.
/// </summary>
public GameObject block_shooter_obj;
vp_FPSShooter block_shooter_comp;

[System.NonSerialized]
public static GameObject weapon_cube_obj;
/// <summary>
/// Copied into the static weapon_cube_obj in Start.
/// </summary>
public GameObject i_weapon_cube_obj;
[System.NonSerialized]
public static Transform player_transform;
public GameObject cursor_cube_obj;
[System.NonSerialized]
public static Chunk gui_chunk;
[System.NonSerialized]
public static GameObject weapon_cursor_obj;
/// <summary>
/// The WEAPON_CURSOR's local x as Start found it.
/// </summary>
[System.NonSerialized]
public static float weapon_cursor_start_x;
[System.NonSerialized]
public static GameObject select_cursor_obj;
[System.NonSerialized]
public static ChunkMaker gui_maker;
[System.NonSerialized]
public static GameObject sniper_zoom_button;
[System.NonSerialized]
public static GameObject ride_titan_button;

public GameObject fire_button;
public GameObject jump_button;

public GameObject score_grid_obj;
public GameObject score_line_prefab;
public GameObject score_root_obj;
public GameObject scoreboard_button_obj;

public GameObject progress_circle_obj;
public GameObject block_mode_button_label_obj;
public GameObject chat_win_obj;
public GameObject chat_input_obj;
public ChatInput chat_input_comp;

public GameObject kill_log_win_obj;

[System.NonSerialized]
public static GameObject item_menu_bg_obj;
[System.NonSerialized]
public static GameObject item_label_obj;
[System.NonSerialized]
public static GameObject item_title_bg_obj;
[System.NonSerialized]
public static GameObject hand_weapon_obj;
[System.NonSerialized]
public static GameObject trash_button_obj;
[System.NonSerialized]
public static GameObject save_button_obj;
[System.NonSerialized]
public static GameObject obj_button_obj;
[System.NonSerialized]
public static GameObject menu_button_obj;
[System.NonSerialized]
public static GameObject resume_button_obj;
[System.NonSerialized]
public static GameObject item_page_button_obj;

public GameObject player_health_obj;

public GameObject position_gauge_start_obj;
public GameObject position_gauge_end_obj;

public GameObject slot_button_prefab;
public GameObject slot_num_prefab;

public GameObject ready_button_obj;

public GameObject ready_time_label;
public UILabel ready_time_label_comp;
/// <summary>
/// Seconds of the ready count: 83 in a network game, 60 offline; rpc_im_ready cuts it to 3 and
/// clients take the server's value through rpc_sync_times.
/// </summary>
[System.NonSerialized]
public static float ready_time;

public GameObject round_time_label;
public UILabel round_time_label_comp;
/// <summary>
/// 0 when ROUND_TIME_MODE is 2 (the race clock that counts up), otherwise
/// GameParams.MULTI_ROUND_TIME.
/// </summary>
[System.NonSerialized]
public static float round_time;

public GameObject lap_label;
public UILabel lap_label_comp;

public GameObject place_label;
public UILabel place_label_comp;

public GameObject respawn_label;
public UILabel respawn_label_comp;

public GameObject team_ticket_icon;
public GameObject team_ticket_label;
public UILabel team_ticket_label_comp;
[System.NonSerialized]
public static GameObject server_ip_label;
public UILabel server_ip_label_comp;

/// <summary>
/// A new empty dictionary in Awake; clear_static_vals sets it to null.
/// </summary>
[System.NonSerialized]
public static Dictionary<int, int> weapon_kills_dic;

public GameObject ui_main_panel_obj;

public GameObject astar_obj;
[System.NonSerialized]
public static AstarPath astar_comp;

public int game_counter;
public float start_x = -121.7092f;
public float start_y = -145.9274f;
public UnityScript.Lang.Array slot_array = new UnityScript.Lang.Array();

[System.NonSerialized]
public static GameObject[] slot_num_label_array;
/// <summary>
/// Starts at 60, but Awake sets it to 5 for every match.
/// </summary>
float titan_spawn_time = 60f;
public GameObject[] zombie_prefabs;

[System.NonSerialized]
public static GameObject[] satellite_objs;
[System.NonSerialized]
public static GameObject[] enemy_spawn_objs;
[System.NonSerialized]
public static GameObject[] player_spawn_objs;
[System.NonSerialized]
public static GameObject[] other_player_objs;

init_stage_background stage_background_comp;
public string playerName = string.Empty;

/// <summary>
/// Copied from this object's networkView in Awake.
/// </summary>
[System.NonSerialized]
public static NetworkView s_networkView;

/// <summary>
/// Starts at 0 on a dedicated server, which has no local player, and 1 otherwise; on a server
/// check_players overwrites it with playerList.Count every frame.
/// </summary>
int connected_player_count;
/// <summary>
/// SpawnLocalPlayer and the edit-mode respawn put the player one unit above this point; a client
/// takes it from set_map_basic_info.
/// </summary>
public Vector3 init_start_pos;
float time_from_finish;
bool is_finished;

public GameObject finish_label;
/// <summary>
/// Set by self_player_dead; while true check_respawn counts current_respawn_time down.
/// </summary>
bool is_waiting_respawn_start;
float last_t_sync_time;
bool is_my_finish = false;

public GameObject main_ui_camera_obj;
public GameObject joystick_ui_camera_obj;

/// <summary>
/// Reset to zero when toggle_block_mode enters mode 1 or returns to mode 0, and kept as is when it
/// enters mode 2.
/// </summary>
public Vector3 edit_start_block_pos = Vector3.zero;

public GameObject ui_camera;
public GameObject hand_camera;
public GameObject map_camera;

[System.NonSerialized]
public static byte[] blocks_3;
[System.NonSerialized]
public static byte[] lights_3;
[System.NonSerialized]
public static bool updatedSomeChunk;
[System.NonSerialized]
public static GameObject preview_obj;

/// <summary>
/// Looks the stage up by the name at the menu's selected index in CLLASIC_STAGES and sets game mode
/// 4 with it; Awake calls it only on a host of a non-custom match. An index outside that array
/// throws.
/// </summary>
public static void load_game_stage_from_map_index() {
	Debug.Log("load_game_stage_from_map_index");
	GameStage gs = GameParams.GetGameStage(GameParams.CLLASIC_STAGES[MultiplayerMenu2.selected_map_index]);
	FlexiGameMode.SetGemeMode(4, gs);
}

public void Awake() {
  FmStatSharp.check_platform();
  // With no stage chosen before the scene loaded, the "boss_test" stage is used.
  if(FmStatSharp.current_game_stage == null)
  FmStatSharp.current_game_stage = GameParams.GetGameStage("boss_test");
  SP = (flexi_mine_controller)this.gameObject.GetComponent(typeof(flexi_mine_controller));

  playerList = new List<FPSPlayerNodeFm>();
  is_game_over = false;
  FmStatSharp.is_force_disconnect = false;
  FmStatSharp.game_play_time = 0;
  titan_spawn_time = 5;
  ChunkMaker.pub_digit = 0;
  FmStatSharp.is_mission_success = false;
  FmStatSharp.block_mode = 0;

  flexi_chara_controller.exist_boss_num = 0;
  flexi_chara_controller.boss_killed_num = 0;

  flexi_block_util.load_block_data();
  hf_setting_contoller.load_button_setting();

  weapon_kills_dic = new Dictionary<int, int>();

  ShopItem.exe_pool();
  ZombieInfo.exe_pool();

  chat_input_comp = (ChatInput)chat_input_obj.GetComponent(typeof(ChatInput));

  static_go = gameObject;

  DataController.load_all_data();
  FmStatSharp.player_skin_ind = GameParams.GetSkinInd();
  Application.targetFrameRate = 60;

  // A disconnected peer plays a local game; any server or client is not local.
  if(Network.peerType == NetworkPeerType.Disconnected)
    FmStatSharp.is_local_game = true;
  else
    FmStatSharp.is_local_game = false;

  if(Network.isServer && FmStatSharp.is_custom_multi == false)
	  load_game_stage_from_map_index();

  if(DataController.data_block_shadow == 0) {
    FmStatSharp.is_block_shadow = false;
    i_prefabMultiCube = flexi_prefab_manager.SP.block_prefabs[0];
  } else {
    FmStatSharp.is_block_shadow = true;
    i_prefabMultiCube = flexi_prefab_manager.SP.block_prefabs[5];
  }

  playerName = DataController.road_string("PlayerName","Player");
  // Names longer than 10 characters are cut: "PlayerNameIsLong" (16) becomes "PlayerName".
  if(playerName.Length > 10) playerName = playerName.Substring(0, 10);

  FmStatSharp.player_power = GameParams.GetGlobalPower();

  player_health_obj.SendMessage("set_player_name" ,playerName, SendMessageOptions.DontRequireReceiver);
  player_health_obj.SendMessage("set_player_color", Color.red, SendMessageOptions.DontRequireReceiver);

  // Incoming network messages are processed again from here on, including buffered RPCs such as
  // set_map_basic_info.
  Network.isMessageQueueRunning = true;

  s_networkView = networkView;
  // Start, check_respawn and SpawnLocalPlayer all use player_obj, so a scene without an object
  // named "FPSPlayer" fails at Start.
  player_obj = GameObject.Find("FPSPlayer");
  player_mesh_obj = GameObject.Find("SelfMesh");

  if(Network.isServer == true) {
    Debug.Log("server start");
    string extended_comment = MultiplayerMenu2.get_server_comment();
    MultiplayerFunctions.SP.RegisterHost(MultiplayerMenu2.hostTitle, extended_comment);

    // AllBuffered also reaches clients that join later; a dedicated server has no player of its
    // own and sends no name.
    if(FmStatSharp.is_dedicated == false)
      networkView.RPC("TellOurName", RPCMode.AllBuffered, playerName, Network.player);
  } else if(Network.isClient == true) {
    Debug.Log("client start");
    networkView.RPC("TellOurName", RPCMode.AllBuffered, playerName, Network.player);
  } else {
    // Offline there is no RPC, so the local player is added to playerList by calling the handler
    // directly with an empty message info.
    TellOurName(playerName, Network.player, new NetworkMessageInfo());
  }

  stage_background_comp = (init_stage_background)GetComponent(typeof(init_stage_background));
}

public void Start() {
  FmStatSharp.is_ff = false;

  FmStatSharp.game_con_obj = this.gameObject;

  // Relies on Awake having found player_obj.
  player_transform = player_obj.transform;

  send_lobby_or_browser();
  is_first_load = true;

  passed_time = 0;
  zombie_time_counter = 0;
  fire_zombie_rate = 0;
  tnt_zombie_rate = 0;

  game_level = 0;

  if(Network.peerType != NetworkPeerType.Disconnected)
    ready_time = 83.0f;
  else
    ready_time = 60.0f;

  if(GameParams.ROUND_TIME_MODE == 2)
    round_time = 0;
  else
    round_time = GameParams.MULTI_ROUND_TIME;

  zombie_interval_time = FmStatSharp.current_game_stage.z_interval;

  flexi_chara_controller.exist_zombies_num = 0;
  flexi_chara_controller.refresh_zombie_objs();

  team_ticket = 40;
  team_destroy_points = 0;

  if(FmStatSharp.is_dedicated == true)
    connected_player_count = 0;
  else
    connected_player_count = 1;

  need_scan = true;
  last_map_scan_time = 0;

  weapon_cursor_obj = GameObject.Find("WEAPON_CURSOR");
  weapon_cursor_start_x = weapon_cursor_obj.transform.localPosition.x;
  select_cursor_obj = GameObject.Find("SELECT_CURSOR");
  select_cursor_obj.SetActive(false);

  sniper_zoom_button = GameObject.Find("ZOOM_BUTTON");
  fire_button = GameObject.Find("Sprite (gun)");
  jump_button = GameObject.Find("Sprite (jump)");
  ride_titan_button = GameObject.Find("RIDE_TITAN_BUTTON");

  player_cont_comp = (vp_FPSController)player_obj.GetComponent(typeof(vp_FPSController));
  player_p_comp = (vp_FPSPlayer)player_obj.GetComponent(typeof(vp_FPSPlayer));
  player_camera_obj = GameObject.Find("FPSCamera");
  player_camera_comp = (vp_FPSCamera)player_camera_obj.GetComponent(typeof(vp_FPSCamera));

  hand_weapon_obj = GameObject.Find("hand_weapons");
  ui_main_panel_obj = GameObject.Find("main_panel");

  weapon_cube_obj = i_weapon_cube_obj;
  player_class_obj = new UserPlayer();

  item_menu_bg_obj = GameObject.Find("Item_menu_BG");
  item_label_obj = GameObject.Find("item_label");
  item_title_bg_obj = GameObject.Find("item_title_bg");
  trash_button_obj = GameObject.Find("trash_button");
  save_button_obj = GameObject.Find("save_button");
  obj_button_obj = GameObject.Find("obj_button");
  menu_button_obj = GameObject.Find("menu_button");
  resume_button_obj = GameObject.Find("resume_button");
  item_page_button_obj = GameObject.Find("item_page_button");

  ready_button_obj = GameObject.Find("ready_button");
  ready_time_label = GameObject.Find("ready_time_label");
  ready_time_label_comp = (UILabel)ready_time_label.GetComponent(typeof(UILabel));
  // The label shows the ready time in whole seconds, rounded up.
  ready_time_label_comp.text = get_count_down_text(ready_time);

  round_time_label = GameObject.Find("round_time_label");
  round_time_label_comp = (UILabel)round_time_label.GetComponent(typeof(UILabel));
  if(GameParams.ROUND_TIME_MODE == 2)
    round_time_label_comp.text = get_time_text(round_time);
  else
    round_time_label_comp.text = get_time_text(round_time);

  lap_label = GameObject.Find("lap_number");
  lap_label_comp = (UILabel)lap_label.GetComponent(typeof(UILabel));

  respawn_label = GameObject.Find("respawn_label");
  respawn_label_comp = (UILabel)respawn_label.GetComponent(typeof(UILabel));
  respawn_label.SetActive(false);

  team_ticket_icon = GameObject.Find("SlicedSprite (team_ticket)");
  team_ticket_label = GameObject.Find("team_ticket_label");
  team_ticket_label_comp = (UILabel)team_ticket_label.GetComponent(typeof(UILabel));
  team_ticket_label_comp.text = 40.ToString();

  server_ip_label = GameObject.Find("server_ip_label");
  server_ip_label_comp = (UILabel)server_ip_label.GetComponent(typeof(UILabel));
  if(Network.isServer == true)
    server_ip_label_comp.text = "HOST"+Network.player.ipAddress+":"+MultiplayerMenu2.hostPort;
  else if(Network.isClient == true) {
    if(MultiplayerMenu2.joinIP != string.Empty)
      server_ip_label_comp.text = "HOST"+MultiplayerMenu2.joinIP+":"+MultiplayerMenu2.joinPort;
    else
      server_ip_label_comp.text = string.Empty;
  }

  server_ip_label.SetActive(false);

  if(FmStatSharp.is_edit_mode == true) {
    is_gene_zombie = false;
    MyField.is_gene_terrain = true;
    player_camera_comp.set_fall(true);

    // The editor uses its own chunk counts instead of the map's.
    MyField.CHUNKMAX = FmStatManager.map_edit_chunk_wsize;
    MyField.CHUNKVMAX = FmStatManager.map_edit_chunk_vsize;

    block_shooter_comp = (vp_FPSShooter)block_shooter_obj.GetComponent(typeof(vp_FPSShooter));
    block_shooter_comp.ProjectilePrefab = i_prefabEditBlock;
  } else {
    MyField.is_gene_terrain = false;
    player_camera_comp.set_fall(false);
  }

  if(Network.peerType == NetworkPeerType.Disconnected) {
    team_ticket_icon.SetActive(false);
    team_ticket_label.SetActive(false);
  }

  FmStatSharp.sentry_attack_power = GameParams.GetWeaponDamage("sentry");
  // Total sentry ammo is one magazine times the number of magazines, e.g. 100 rounds by 3
  // magazines gives 300.
  FmStatSharp.sentry_stock_ammo = GameParams.GetWeaponMagSize("sentry")*GameParams.GetWeaponMags("sentry");

  astar_obj = GameObject.Find("Astar");
  astar_comp = (AstarPath)astar_obj.GetComponent(typeof(AstarPath));

  // Only a host or an offline game loads the map; a client gets the sizes through
  // set_map_basic_info and the blocks through request_chunk.
  if(Network.isClient == false)
    create_world();
  else
    Debug.Log("This is client. no gene!!!!!!!");

  // Looked up after create_world, so on a host the arrays hold whatever loading the map put in the
  // scene with these tags.
  satellite_objs = GameObject.FindGameObjectsWithTag("satellite");
  enemy_spawn_objs = GameObject.FindGameObjectsWithTag("enemy_spawn");

  init_gui_slots();

  // gui_chunk is read only after init_gui_slots has run.
  gui_maker = (ChunkMaker)gui_chunk.block_obj.GetComponent("ChunkMaker");

  FlexiGameMode.init_wave();

  if(FmStatSharp.is_dedicated == false)
    SpawnLocalPlayer();

  if(FmStatSharp.is_edit_mode == true)
    hide_ready_items();

  sniper_zoom_button.SetActive(false);
  // The current cursor index is saved before set_current_weapon(4) changes the weapon.
  pre_ride_weapon = current_cursor_index;
  set_current_weapon(4);

  time_from_finish = 0;
  is_finished = false;

  init_player_position_gauges();

  pf_sirst_swawn_offset_index = 1;

  is_waiting_respawn_start = false;
  last_t_sync_time = 0;
  is_my_finish = false;

  if(FmStatSharp.is_dedicated)
    perform_dedicated_server();
}

/// <summary>
/// The server's own avatar flies, sits on layer 18 and carries the dead_player tag. Its HUD is
/// moved to x = -1000 rather than deactivated, so GameObject.Find, which skips inactive objects,
/// can still find those objects. Sound is muted.
/// </summary>
public void perform_dedicated_server() {
  player_cont_comp.is_fly = true;
  player_obj.layer = 18;
  player_obj.tag = "dead_player";

  GameObject hud_zombie_camera = GameObject.Find("HUDCAMERA_zombie");
  hud_zombie_camera.camera.enabled = false;

  GameObject hud_obj;
  Vector3 hud_pos;
  hud_obj = GameObject.Find("player_health");
  hud_pos = hud_obj.transform.position;
  hud_pos.x = -1000;
  hud_obj.transform.position = hud_pos;
  hud_obj = GameObject.Find("killed_zombies");
  hud_pos = hud_obj.transform.position;
  hud_pos.x = -1000;
  hud_obj.transform.position = hud_pos;
  hud_obj = GameObject.Find("Reload Button");
  hud_pos = hud_obj.transform.position;
  hud_pos.x = -1000;
  hud_obj.transform.position = hud_pos;
  hud_obj = GameObject.Find("main_panel");
  hud_pos = hud_obj.transform.position;
  hud_pos.x = -1000;
  hud_obj.transform.position = hud_pos;

  joystick_ui_camera_obj.camera.enabled = false;
  AudioListener.volume = 0;
  player_obj.SendMessage("unlock_cursor", SendMessageOptions.DontRequireReceiver);
}

public void create_world() {
  // With no map chosen, fm_ambush.fm is used and its folder name is the file name without ".fm",
  // "fm_ambush".
  if(FmStatManager.current_fm_file_path == string.Empty) {
    FmStatManager.current_fm_file_path = "fm_ambush.fm";
    MyField.map_folder_name = FmStatManager.current_fm_file_path.Replace(".fm", string.Empty);
  }

  // Only a ".fm" extension goes to load_fm_file; ".fhd" and every other extension go to
  // load_fhd_file.
  if(Path.GetExtension(FmStatManager.current_fm_file_path) == ".fhd")
    MyField.load_fhd_file();
  else if(Path.GetExtension(FmStatManager.current_fm_file_path) == ".fm")
    MyField.load_fm_file();
  else
    MyField.load_fhd_file();

  // The move range spans every field along an axis, e.g. CHUNKMAX 8, CHUNKSZ 16 and FLDMAX 2 give
  // 1.5 to 255.
  FlexiMoveUtil.SetMoveRange(1.5f, MyField.CHUNKMAX*MyField.CHUNKSZ*MyField.FLDMAX-1);

  player_p_comp.init_pos = init_start_pos;

  if(Network.peerType != NetworkPeerType.Disconnected) {
    // OthersBuffered, so a client joining later still gets the sizes before it asks for chunks.
    networkView.RPC("set_map_basic_info", RPCMode.OthersBuffered, MyField.FLDMAX, MyField.CHUNKMAX, MyField.CHUNKVMAX, MyField.CHUNKSZ, init_start_pos, FmStatSharp.is_custom_multi, FlexiMoveUtil.offset, FmStatSharp.stage_background_index);
  }

  // The A* graph is centred on the first field and covers one field's width, e.g. 8 chunks of 16
  // give a centre at 64 and a size of 128.
  set_astar_pos(MyField.CHUNKMAX * MyField.CHUNKSZ / 2, 0, MyField.CHUNKMAX * MyField.CHUNKSZ / 2, MyField.CHUNKMAX*MyField.CHUNKSZ, MyField.CHUNKMAX*MyField.CHUNKSZ);
}

/// <summary>
/// Maps other than ".fm" get a screenshot in their folder. On Android and iOS a progress dialog
/// covers the save, which runs synchronously, and a message box confirms it afterwards.
/// </summary>
public void save_file() {
  if(Path.GetExtension(FmStatManager.current_fm_file_path) != ".fm")
    StartCoroutine(gui_hide_and_screenshot(MyField.map_folder_name+"/screenshot"));

  if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
    NativeDialogs.Instance.ShowProgressDialog("Info","Saving...");

  Debug.Log("File save start");

  MyField.save_file_to_storage();

  if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
    NativeDialogs.Instance.HideProgressDialog();

  if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
    NativeDialogs.Instance.ShowMessageBox("Info", "File saved.", new[] { "OK" }, delegate(string button) {
            Debug.Log("button clicked : " + button);
        });
  }
}

/// <summary>
/// Only a host or an offline game scans the A* graph; a client still clears need_scan and records
/// the time, so it does not ask again.
/// </summary>
public static void exec_map_scan() {
  Debug.Log("A* Scan");

  if(Network.isServer || Network.peerType == NetworkPeerType.Disconnected)
    astar_comp.Scan();

  need_scan = false;
  last_map_scan_time = passed_time;
  player_camera_comp.is_stay_mouse = true;
}

/// <summary>
/// Cycles block_mode 0 -&gt; 1 -&gt; 2 -&gt; 0, and the button label names the mode just entered:
/// CHANGE for 1, BOX for 2, ADD for 0. A value outside 0 to 2 changes nothing but the log line.
/// </summary>
public void toggle_block_mode() {
  UILabel button_label = (UILabel)block_mode_button_label_obj.GetComponent(typeof(UILabel));

  if(FmStatSharp.block_mode == 0) {
    button_label.text = "CHANGE";
    FmStatSharp.block_mode++;
    edit_start_block_pos = Vector3.zero;

  } else if(FmStatSharp.block_mode == 1) {
    button_label.text = "BOX";
    FmStatSharp.block_mode++;

  } else if(FmStatSharp.block_mode == 2) {
    button_label.text = "ADD";
    FmStatSharp.block_mode = 0;
    edit_start_block_pos = Vector3.zero;
  }

  Debug.Log("Block mode : " + FmStatSharp.block_mode);
}

public void Update() {
  if(Network.isServer == true) {
    check_players();
  }

  // The player's A* position is updated only where the graph is scanned (host or offline) and only
  // for world type 2.
  if(Network.isClient == false && FmStatSharp.world_type == 2)
    update_player_astar();

  if(is_first_load == true && init_start_pos != null) {
    // While is_first_load is true the player is pinned one unit above the start every frame with
    // no fall speed.
    player_obj.transform.position = init_start_pos + new Vector3(0,1,0);
    player_cont_comp.m_FallSpeed = 0;
  }

  check_respawn();

  // A new manage_key_inputs coroutine is started on every frame.
  StartCoroutine(manage_key_inputs());
}

/// <summary>
/// The cursor index Start saw before it switched to weapon 4.
/// </summary>
private int pre_ride_weapon;

/// <summary>
/// Start sets it to false in edit mode.
/// </summary>
public bool is_gene_zombie;
public int current_selected_slot = -1;
/// <summary>
/// Start overwrites this default with the stage's z_interval.
/// </summary>
float zombie_interval_time = 2f;
float zombie_time_counter;
float fire_zombie_rate;
float tnt_zombie_rate;

[System.NonSerialized]
public static int game_level;
float gc_time_counter;
float gc_time_interval = 1f;
bool is_first_scan_done;
bool will_prepare_for_next_wave;

float last_capsule_time;
bool is_titan_spawn;

int pf_sirst_swawn_offset_index;

float current_respawn_time;
/// <summary>
/// Start sets it to 40, the value the ticket label shows.
/// </summary>
int team_ticket = 50;
[System.NonSerialized]
public static int team_destroy_points;
/// <summary>
/// Cleared in Awake; GameOver2 sets it so that a second game over does nothing.
/// </summary>
bool is_game_over;

// The crosshair's height on the HUD, which the damage arrow circles.
[System.NonSerialized]
public static float c_hair_y;
// The arrow on the HUD that points to where a hit on the player came from.
public GameObject damage_arrow_obj;
/// <summary>
/// Server side: players who sent rpc_im_ready, each one listed once.
/// </summary>
[System.NonSerialized]
static List<NetworkPlayer> ready_players = new List<NetworkPlayer>();
// Seconds a dead player waits in a network match, and from the end of a match to the result.
const float RESPAWN_WAIT = 5f;
const float GAME_OVER_WAIT = 3f;

// Whole seconds left, rounded up, so the label reads 3, 2, 1 as the count sounds play.
public static string get_count_down_text(float p_time) {
  // Negative time shows as 0, so the label never goes below zero: 2.1 shows "3" and -0.5 shows
  // "0".
  return Mathf.Ceil(Mathf.Max(p_time, 0)).ToString();
}

/// <summary>
/// Start calls this for every match.
/// </summary>
public void send_lobby_or_browser() {
  // A local match has no lobby or server browser to tell; a host registered itself in Awake.
}

/// <summary>
/// Called every frame on a server only.
/// </summary>
public void check_players() {
  connected_player_count = playerList.Count;
}

// Each frame the local player is held inside the move range on x and z, and dies by a fall once
// below the fall death height; then a waiting respawn counts down.
public void check_respawn() {
  // The position is read once, so the clamp and the fall check both use where the player stood
  // before clamping. With a range of 1.5 to 255, an x of 300 becomes 255.
  Vector3 pos = player_obj.transform.position;
  player_obj.transform.position = new Vector3(Mathf.Clamp(pos.x, FlexiMoveUtil.min_pos, FlexiMoveUtil.max_pos), pos.y, Mathf.Clamp(pos.z, FlexiMoveUtil.min_pos, FlexiMoveUtil.max_pos));
  if(pos.y < GameParams.FALL_DEATH_HEIGHT) player_obj.SendMessage("player_death_fall");
  if(is_waiting_respawn_start == false) return;
  current_respawn_time -= Time.deltaTime;
  respawn_label_comp.text = "RESPAWN " + get_count_down_text(current_respawn_time);
  // Starting from RESPAWN_WAIT, the label reads 5, 4, 3, 2, 1, and the player respawns at
  // get_player_spawn_pos on the first frame the time reaches 0 or below.
  if(current_respawn_time > 0) return;
  is_waiting_respawn_start = false;
  respawn_label.SetActive(false);
  player_p_comp.respawn(get_player_spawn_pos());
  player_p_comp.start_from_respawn();
}

/// <summary>
/// Each call adds one node, whether the name was sent by buffered RPC or called directly offline;
/// nodes are not checked for duplicates, and p_info is not read.
/// </summary>
[RPC]
public void TellOurName(string p_name, NetworkPlayer p_player, NetworkMessageInfo p_info) {
  FPSPlayerNodeFm node = new FPSPlayerNodeFm();
  node.playerName = p_name;
  node.networkPlayer = p_player;
  playerList.Add(node);
}

/// <summary>
/// One unit above the start point, the same spot Update pins the player to while is_first_load is
/// true.
/// </summary>
public void SpawnLocalPlayer() {
  player_obj.transform.position = init_start_pos + new Vector3(0,1,0);
}

// The gauges show how far along the course the players are, so only a race (the round clock
// counting up) shows them.
public void init_player_position_gauges() {
  position_gauge_start_obj.SetActive(GameParams.ROUND_TIME_MODE == 2);
  position_gauge_end_obj.SetActive(GameParams.ROUND_TIME_MODE == 2);
}

public void unready_all() {
  ready_players.Clear();
}

/// <summary>
/// A host counts itself directly; a client sends its own player to the server.
/// </summary>
public void send_im_ready() {
  if(Network.isServer)
    rpc_im_ready(Network.player);
  else
    networkView.RPC("rpc_im_ready", RPCMode.Server, Network.player);
}

// On the server: once every player is ready, the ready count is cut to its last 3 seconds.
[RPC]
public void rpc_im_ready(NetworkPlayer p_player) {
  // Readiness is counted against playerList, so with 3 of 3 players ready and 40 s left the count
  // drops to 3 s and is sent to the clients. With 3 s or less already left nothing changes.
  if(!ready_players.Contains(p_player)) ready_players.Add(p_player);
  if(ready_players.Count >= playerList.Count && ready_time > 3) {
    ready_time = 3;
    sync_times_all();
  }
}

/// <summary>
/// Sent to the other peers only, unbuffered, so a player who joins later does not get it.
/// </summary>
public void sync_times_all() {
  networkView.RPC("rpc_sync_times", RPCMode.Others, ready_time, round_time);
}

[RPC]
public void rpc_sync_times(float p_ready_time, float p_round_time) {
  ready_time = p_ready_time;
  round_time = p_round_time;
}

/// <summary>
/// The points are stored before GameOver2 starts, so the result scene can read them.
/// </summary>
[RPC]
public void rpc_game_over(int p_points) {
  team_destroy_points = p_points;
  StartCoroutine(GameOver2());
}

// The server ends its own match as it tells its clients to.
public void s_rpc_game_over(int p_points) {
  rpc_game_over(p_points);
}

// Ends the match once; the result scene follows after GAME_OVER_WAIT seconds.
public System.Collections.IEnumerator GameOver2() {
  if(is_game_over) yield break;
  is_game_over = true;
  Debug.Log("game over");
  // A paused match would never get there.
  Time.timeScale = 1;
  yield return new WaitForSeconds(GAME_OVER_WAIT);
  Application.LoadLevel("menu_result");
}

// Sent right after GameOver2 when the mission was accomplished.
public void show_game_success() {
  FmStatSharp.is_mission_success = true;
}

/// <summary>
/// p_is_dead is not read; every call starts the countdown again from RESPAWN_WAIT and shows the
/// respawn label.
/// </summary>
public void self_player_dead(bool p_is_dead) {
  is_waiting_respawn_start = true;
  current_respawn_time = RESPAWN_WAIT;
  respawn_label.SetActive(true);
}

// In the editor a dead player comes back at once at the map's start, with the camera the death
// took off it.
public void self_player_dead_in_edit_mode() {
  // The camera is put back under the player before the respawn.
  player_camera_obj.transform.parent = player_obj.transform;
  player_p_comp.respawn(init_start_pos + new Vector3(0,1,0));
  player_p_comp.start_from_respawn();
}

// The local player died (by a fall, a zombie or another player): a death on its score line.
public void killed_by(object p_killer) {
  // p_killer is not read. Offline the local node was added with Network.player, so it also matches
  // here.
  foreach(FPSPlayerNodeFm player in playerList)
    if(player.networkPlayer == Network.player) player.deaths++;
}

public void damaged() {
  // The player shows the hit itself; the controller only takes the message.
}

/// <summary>
/// Puts a red "NO AMMO" message on the main panel, which is destroyed after 2 seconds.
/// </summary>
public void disp_no_ammo() {
  GameObject mes_obj = (GameObject)Instantiate(i_prefabMsgRed);
  mes_obj.transform.parent = ui_main_panel_obj.transform;
  ((UILabel)mes_obj.GetComponentInChildren(typeof(UILabel))).text = "NO AMMO";
  Destroy(mes_obj, 2);
}

public void show_progress_circle() {
  progress_circle_obj.SetActive(true);
}

public void hide_progress_circle() {
  progress_circle_obj.SetActive(false);
}

[RPC]
public void rpc_damage(float p_damage, Vector3 p_pos) {
  chunk_damage(p_damage, p_pos, true);
}

// On the server: sends a client the blocks of the chunk it asked for.
[RPC]
public void request_chunk(NetworkPlayer p_player, float p_fx, float p_fz, int p_chx, int p_chy, int p_chz) {
  // Field indices are the truncated floats, and an unloaded field is loaded first. The chunk's
  // world origin is the field offset plus the chunk offset, e.g. field 1, CHUNKMAX 8, CHUNKSZ 16
  // and chunk 2 give x0 = 128 + 32 = 160, while y is the chunk's height times 16.
  MyField fld = MyField.flds[(int)p_fx, (int)p_fz];
  if(!fld.loaded) MyField.load_fld(fld, true);
  int size = (int)MyField.CHUNKSZ;
  int x0 = (int)(p_fx * MyField.CHUNKMAX * MyField.CHUNKSZ) + p_chx * size;
  int z0 = (int)(p_fz * MyField.CHUNKMAX * MyField.CHUNKSZ) + p_chz * size;
  short[] chunk_blocks = new short[size * size * size];
  for(int y = 0; y < size; y++)
    for(int z = 0; z < size; z++)
      for(int x = 0; x < size; x++)
        chunk_blocks[MyField.toIndex(x, y, z, size)] = (short)MyField.getBlock(x0 + x, p_chy * size + y, z0 + z);
  // The blocks are packed as shorts in toIndex order, turned into bytes and sent to the one player
  // who asked.
  networkView.RPC("rpc_set_chunk", p_player, p_fx, p_fz, p_chx, p_chy, p_chz, FlexiNbt.short_to_byte_array(chunk_blocks));
}

// On a client: the blocks of a chunk it asked for; the chunk can be built now.
[RPC]
public void rpc_set_chunk(float p_fx, float p_fz, int p_chx, int p_chy, int p_chz, byte[] p_blocks) {
  // Unpacks in the same toIndex order and with the same CHUNKSZ as request_chunk, which
  // set_map_basic_info made equal on both sides.
  short[] chunk_blocks = FlexiNbt.byte_to_short_array(p_blocks);
  int size = (int)MyField.CHUNKSZ;
  int x0 = (int)(p_fx * MyField.CHUNKMAX * MyField.CHUNKSZ) + p_chx * size;
  int z0 = (int)(p_fz * MyField.CHUNKMAX * MyField.CHUNKSZ) + p_chz * size;
  for(int y = 0; y < size; y++)
    for(int z = 0; z < size; z++)
      for(int x = 0; x < size; x++)
        MyField.setBlock(x0 + x, p_chy * size + y, z0 + z, chunk_blocks[MyField.toIndex(x, y, z, size)]);
  // Chunk coordinates are world block coordinates divided by the size: x0 = 160 with size 16 gives
  // chunk 10, i.e. field 1 × 8 plus chunk 2.
  MyField.getChunk(x0 / size, p_chy, z0 / size).network_stats = 2;
}

// On a client: the host's map sizes, start point and background; the fields come chunk by chunk.
[RPC]
public void set_map_basic_info(int p_fldmax, float p_chunkmax, float p_chunkvmax, float p_chunksz, Vector3 p_start_pos, bool p_is_custom_multi, Vector3 p_offset, int p_background_index) {
  // The sizes must be set before init_flds builds the fields from them.
  MyField.FLDMAX = p_fldmax;
  MyField.CHUNKMAX = p_chunkmax;
  MyField.CHUNKVMAX = p_chunkvmax;
  MyField.CHUNKSZ = p_chunksz;
  MyField.init_flds();
  init_start_pos = p_start_pos;
  player_p_comp.init_pos = p_start_pos;
  FmStatSharp.is_custom_multi = p_is_custom_multi;
  FlexiMoveUtil.offset = p_offset;
  FmStatSharp.stage_background_index = p_background_index;
}

// The host tells its clients of an item it put down.
public void send_put_item(int p_item_type, Vector3 p_pos, NetworkViewID p_view_id) {
  // Goes to every other peer together with the host's view ID.
  networkView.RPC("rpc_put_item", RPCMode.Others, p_item_type, p_pos, p_view_id);
}

// Item type 2 is a shield, 1 a speed boost.
[RPC]
public void rpc_put_item(int p_item_type, Vector3 p_pos, NetworkViewID p_view_id) {
  // Any type other than 2 makes a speed item. Giving the copy the host's view ID lets network
  // messages for that item reach the same object on every peer.
  GameObject item = (GameObject)Instantiate(p_item_type == 2 ? i_prefabItemShield : i_prefabItemSpeed, p_pos, Quaternion.identity);
  item.networkView.viewID = p_view_id;
}

public void OnPlayerDisconnected(NetworkPlayer p_player) {
  // Removes every node of the player who left, including duplicates.
  playerList.RemoveAll(delegate(FPSPlayerNodeFm node) { return node.networkPlayer == p_player; });
}

// O shows or hides the score board, a line per player.
public void toggle_score_board() {
  score_root_obj.SetActive(!score_root_obj.activeSelf);
  if(!score_root_obj.activeSelf) return;
  // Destroy takes effect at the end of the frame, so the old lines can be walked while they are
  // destroyed; each show then builds a fresh line per player.
  foreach(Transform line in score_grid_obj.transform) Destroy(line.gameObject);
  foreach(FPSPlayerNodeFm player in playerList) {
    GameObject line_obj = (GameObject)Instantiate(score_line_prefab);
    line_obj.transform.parent = score_grid_obj.transform;
    line_obj.SendMessage("set_player", player.networkPlayer, SendMessageOptions.DontRequireReceiver);
  }
}

// The caller turns the cameras off for the frame the picture is taken.
public System.Collections.IEnumerator TakeScreenShot(string p_name) {
  // The file name is built by FlexiDataManager.get_file_name with ".png" appended.
  Application.CaptureScreenshot(FlexiDataManager.get_file_name(p_name + ".png"));
  yield break;
}

// The quarter the camera faces, as the block cursor turns to it: 2 for +z, 3 for +x, 0 for -z,
// 1 for -x.
public static int get_rot_num() {
  // The yaw wraps through modulo 4: 350 degrees rounds to 4 quarters, 4 + 2 = 6, and 6 % 4 gives
  // 2, the same as 0 degrees.
  return ((int)Mathf.Round(player_camera_obj.transform.eulerAngles.y / 90) + 2) % 4;
}

public static void reset_other_players() {
  // A snapshot of the objects tagged other_player when it is called; players who join later are
  // missing until it is called again.
  other_player_objs = GameObject.FindGameObjectsWithTag("other_player");
}

// The match state that the result scene reads, cleared when it is done with it.
public static void clear_static_vals() {
  // A fresh empty list, a null kill dictionary and zero points.
  playerList = new List<FPSPlayerNodeFm>();
  weapon_kills_dic = null;
  team_destroy_points = 0;
}

// Builds a plan's blocks into the mesh of a new copy of p_prefab at set_pos, or with is_new
// false into p_prefab itself.
public static GameObject load_plan_to_chunk(GameObject p_prefab, string fileName, Vector3 set_pos, bool is_new) {
  // A plan that fails to load returns the object with no mesh built.
  GameObject plan_obj = p_prefab;
  if(is_new) plan_obj = (GameObject)Instantiate(p_prefab, set_pos, Quaternion.identity);
  FlexiPlan plan = MyField.load_plan(fileName);
  if(plan == null) return plan_obj;
  // The chunk's side is the largest plan dimension, e.g. a 3 × 5 × 2 plan gives 5.
  int size = Mathf.Max(plan.x_size, Mathf.Max(plan.y_size, plan.z_size));
  Chunk plan_chunk = new Chunk(size, -1, -1, -1, 0, 0);
  for(int y = 0; y < plan.y_size; y++)
    for(int z = 0; z < plan.z_size; z++)
      for(int x = 0; x < plan.x_size; x++)
        plan_chunk.blocks[MyField.toIndex(x + 1, y + 1, z + 1, size + 2)] = plan.blocks[x + z * plan.x_size + y * plan.x_size * plan.z_size];
  ((ChunkMaker)plan_obj.GetComponent("ChunkMaker")).SetField(plan_chunk.blocks, plan_chunk.lights, size);
  return plan_obj;
}

// Racing item 4: a mine dropped behind the local player.
public void send_mine() {
  // Two units behind the way the player faces, made with a local Instantiate only.
  Transform t = player_obj.transform;
  Instantiate(i_prefabMine, t.position - t.forward * 2, Quaternion.identity);
}

// Racing item 1: the coins go to the player's gems.
public void get_item_coin(int p_coin) {
  // The new total is stored under "data_total_gems" through ZDatabase.instance.WriteEnc.
  FlexiDataManager.data_total_gems += p_coin;
  ZDatabase.instance.WriteEnc("data_total_gems", FlexiDataManager.data_total_gems);
}

// The server sends the race course's tile indices; each client builds the same course.
public void send_game_field_array(int[] p_tile_indices) {
  // Buffered, so a client that joins later still builds the course.
  networkView.RPC("rpc_game_field_array", RPCMode.OthersBuffered, p_tile_indices);
}

/// <summary>
/// The course is built with the tile counts hf_game_field already holds.
/// </summary>
[RPC]
public void rpc_game_field_array(int[] p_tile_indices) {
  hf_game_field.SP.generate_field_from_array(hf_game_field.field_x_num, hf_game_field.field_z_num, p_tile_indices);
}

// A hit from p_offset (its source less the player's position): its bearing against the way the
// camera faces, counterclockwise from straight ahead as the arrow takes it (90 is on the left).
public void disp_damage_signal_by_pos(Vector3 p_offset) {
  // Atan2(x, z) gives 0 for a hit from +z and 90 for one from +x. With the camera yawed 0, a hit
  // from the right gives -90 and one from the left gives 90.
  float bearing = Mathf.Atan2(p_offset.x, p_offset.z) * Mathf.Rad2Deg;
  ((damage_arrow)damage_arrow_obj.GetComponent(typeof(damage_arrow))).show_signal(player_camera_obj.transform.eulerAngles.y - bearing);
}
}
