// The game scene "flexi_mine": the block world, the player with its camera and weapons, the HUD and
// item menu, and the prefab templates (inactive objects) that flexi_mine_controller, the player
// scripts, the weapons and the racing parts instantiate. Names are those the scripts look up.
using System.IO;
using UnityEngine;

public static partial class Scenes
{
    // The default map: 64 x 64 blocks, 32 high, four layers of ground (the bottom one unbreakable)
    // and the start in the middle, on the ground.
    const short MAP_HSIZE = 64;
    /// <summary>
    /// Both written maps are 32 blocks high, so the block array holds hsize × hsize × 32 entries.
    /// </summary>
    const short MAP_VSIZE = 32;
    /// <summary>
    /// Rows y 0 to 3 are filled, and WriteDefaultMap puts the spawn at y 4, just above the top
    /// filled layer.
    /// </summary>
    const int GROUND_LAYERS = 4;
    // A race's map: no blocks, so that the course sits at y 0 on its own ground, and wide enough for
    // the course (3 x 2 tiles of 30) to lie inside the move range (1.5 to the width less one).
    const short RACE_MAP_HSIZE = 96;

    /// <summary>
    /// Builds the scene in an order the scripts depend on. The maps are written first. All
    /// templates are made inactive, so their scripts do not run. The managers and HUD come next.
    /// The player is made inactive and wakes only once its fields are set. The controller's object
    /// is created after the player but gets its scripts last. The race course is built only in
    /// round mode 2.
    /// </summary>
    [Scene("flexi_mine")]
    static void FlexiMine()
    {
        WriteDefaultMap("fm_ambush.fm", MAP_HSIZE, GROUND_LAYERS);
        // The race map has no ground layers, so every block is 0 and the spawn is at y 0. The if
        // below then picks the map. Round mode 2 selects "fm_race.fm". Any other mode clears the
        // path only when it is still "fm_race.fm", and any other path is left alone.
        WriteDefaultMap("fm_race.fm", RACE_MAP_HSIZE, 0);
        // A race loads its own map; the default one comes back after it.
        if (GameParams.ROUND_TIME_MODE == 2 || FmStatManager.current_fm_file_path == "fm_race.fm")
            FmStatManager.current_fm_file_path = GameParams.ROUND_TIME_MODE == 2 ? "fm_race.fm" : string.Empty;

        // ---- templates ----
        GameObject blockCube = ChunkTemplate("i_prefabMultiCube", 0, true, "Box");
        // Only the two block templates get a MeshCollider and the "Box" tag. The objmode value
        // goes to ChunkMaker as given.
        GameObject blockCubeShadow = ChunkTemplate("i_prefabMultiCubeShadow", 0, true, "Box");
        GameObject objCube = ChunkTemplate("i_prefabMultiObjCube", 1, true, "Untagged");
        GameObject waterCube = ChunkTemplate("i_prefabMultiWaterCube", 2, false, "Untagged");
        GameObject guiCube = ChunkTemplate("i_prefabGuiMultiCube", 0, false, "Untagged");
        GameObject previewCube = ChunkTemplate("i_prefabMultiPreviewObjCube", 0, false, "Untagged");
        GameObject blockObjCube = ChunkTemplate("i_prefabMultiBlockObjCube", 0, false, "Untagged");

        // This single bare object serves as every explosion, fade, flash and effect prefab
        // assigned below.
        GameObject effect = Template("effect");
        GameObject particle = Template("block_particle");
        particle.AddComponent<MeshRenderer>();
        particle.AddComponent<uv_texture>();
        GameObject itemParticle = Template("item_particle");
        itemParticle.AddComponent<MeshRenderer>();
        itemParticle.AddComponent<uv_texture>();

        // The number is stored in hf_item.item_type as given.
        GameObject itemSpeed = ItemTemplate("i_prefabItemSpeed", 1);
        GameObject itemShield = ItemTemplate("i_prefabItemShield", 2);
        GameObject itemCapsule = ItemTemplate("i_prefabItemCapsule", 3);
        GameObject itemBox = Template("item_box");
        itemBox.AddComponent<BoxCollider>();
        itemBox.AddComponent<hf_item_box>();
        itemBox.AddComponent<NetworkView>();

        GameObject debri = Template("i_prefabBlockDebri");
        // The same debris template is handed to the controller twice, as i_prefabBlockDebri and as
        // i_prefabItemBlockDebri.
        bk_debri debriComp = debri.AddComponent<bk_debri>();
        debriComp.particle_prefab = particle;
        debriComp.item_particle_prefab = itemParticle;
        debriComp.item_box_prefab = itemBox;
        debriComp.item_shield_prefab = itemShield;
        debriComp.item_speed_prefab = itemSpeed;

        GameObject burning = Template("fire_burning");
        burning.AddComponent<fire_burning>();
        // The two fire templates differ only in is_just_burn. The just-burning one goes to the
        // player; the other goes to the enemy fire and poison shots.
        GameObject justBurning = Template("just_burning");
        justBurning.AddComponent<fire_burning>().is_just_burn = true;

        GameObject rocket = RocketTemplate("i_prefabRocket", RocketJs.Type.RPG, effect);
        GameObject grenade = RocketTemplate("i_prefabGrenade", RocketJs.Type.Grenade, effect);
        GameObject grenadeLauncher = RocketTemplate("i_prefabGrenadeLauncher", RocketJs.Type.GrenadeLauncher, effect);
        GameObject mine = RocketTemplate("i_prefabMine", RocketJs.Type.Mine, effect);
        mine.layer = 29;
        // An RPG rocket flagged as an enemy shot. It is listed in prefabs.enemy_bullets, not in
        // the controller's rocket fields.
        GameObject enemyRocket = RocketTemplate("enemy_rocket", RocketJs.Type.RPG, effect);
        enemyRocket.GetComponent<RocketJs>().is_enemy_bullet = true;

        // Enemy fire has a solid sphere, while poison's sphere is a trigger. Both have rigidbodies
        // with gravity off.
        GameObject enemyFire = Template("enemy_fire");
        enemyFire.AddComponent<SphereCollider>().radius = 0.2f;
        enemyFire.AddComponent<Rigidbody>().useGravity = false;
        enemy_fire enemyFireComp = enemyFire.AddComponent<enemy_fire>();
        enemyFireComp.prefab_fade = effect;
        enemyFireComp.prefab_fire_burning = burning;
        GameObject enemyPoison = Template("enemy_poison");
        SphereCollider poisonCollider = enemyPoison.AddComponent<SphereCollider>();
        poisonCollider.radius = 0.2f;
        poisonCollider.isTrigger = true;
        enemyPoison.AddComponent<Rigidbody>().useGravity = false;
        enemyPoison.AddComponent<enemy_poison>().prefab_fire_burning = burning;

        // The shots of the player's weapons: a bullet hits for its damage; the block bullet's
        // negative damage puts the held block where it lands.
        GameObject bullet = BulletTemplate("bullet", 20f, effect);
        // block_bullet and i_prefabEditBlock are built the same way; only their names and the
        // fields they are assigned to differ.
        GameObject blockBullet = BulletTemplate("block_bullet", -1f, effect);
        GameObject editBlock = BulletTemplate("i_prefabEditBlock", -1f, effect);

        GameObject bulletLine = Template("i_prefabBulletLine");
        bulletLine.AddComponent<LineRenderer>();

        // The satellite and the sentry gun share the "satellite" tag. The race drum later reuses
        // the oil drum's "oil_drum" tag.
        GameObject satellite = Template("i_prefabSatellite", "satellite");
        satellite.AddComponent<BoxCollider>();
        satellite.AddComponent<NetworkView>();
        GameObject enemySpawn = Template("i_prefabEnemySpawn", "enemy_spawn");
        GameObject playerSpawn = Template("i_prefabPlayerSpawn", "player_spawn");
        GameObject tntGene = Template("i_prefabTntGene");
        GameObject oilDrum = Template("i_prefabOilDrum", "oil_drum");
        oilDrum.AddComponent<BoxCollider>();
        oilDrum.AddComponent<NetworkView>();
        GameObject sentry = Template("i_prefabSentryGun", "satellite");
        sentry.AddComponent<BoxCollider>();
        sentry.AddComponent<NetworkView>();
        sentry.AddComponent<sentry_gun>();

        // One ragdoll template serves the local player, the other-player mesh and the titan.
        GameObject ragdoll = Template("ragdoll");
        ragdoll.AddComponent<CharaMeshManager>();
        GameObject playerMesh = PlayerMeshTemplate("i_prefabPlayerMesh", effect, ragdoll, "other_player");
        GameObject titan = PlayerMeshTemplate("i_prefabTitan", effect, ragdoll, "titan");
        // The titan's impact, spawn and fall prefabs are all the shared effect. Its weapon slots
        // and slot counts are parallel eight-entry arrays with only the first two entries filled.
        PlayerMeshController titanMesh = titan.GetComponent<PlayerMeshController>();
        titanMesh.is_titan = true;
        titanMesh.titan_impact_prefab = effect;
        titanMesh.titan_spawn_prefab = effect;
        titanMesh.titan_fall_prefab = effect;
        TitanController titanComp = titan.AddComponent<TitanController>();
        titanComp.titan_type = 1;
        titanComp.weapon_slots = new int[] { 140, 141, 0, 0, 0, 0, 0, 0 };
        titanComp.weapon_slots_num = new int[] { 1, 1, 0, 0, 0, 0, 0, 0 };
        GameObject titanFire = Template("i_prefabTitanFire");
        GameObject titanSpawn = Template("i_prefabTitanSpawn");
        GameObject titanCallItem = Template("i_prefabTitanCallItem");
        GameObject belt = Template("i_prefabBELT");

        // Four templates, player_circle_0 to player_circle_3, all handed to the player.
        GameObject[] circles = new GameObject[4];
        for (int i = 0; i < circles.Length; i++) circles[i] = Template("player_circle_" + i);

        // Thirteen identical templates, zombie_0 to zombie_12, all handed to the controller.
        GameObject[] zombies = new GameObject[13];
        for (int i = 0; i < zombies.Length; i++) zombies[i] = ZombieTemplate("zombie_" + i);

        // A touchable slot button whose message target is left unset.
        GameObject slotButton = Template("slot_button");
        slotButton.AddComponent<UISprite>();
        slotButton.AddComponent<BoxCollider>();
        slotButton.AddComponent<slot_button_stat>();
        slotButton.AddComponent<UIButtonMessage>().functionName = "on_slot_button";
        GameObject slotNum = Template("slot_num");
        slotNum.AddComponent<UILabel>();
        // The score line keeps its four child labels in named fields, so each clone carries its
        // own.
        GameObject scoreLine = Template("score_line");
        score_line line = scoreLine.AddComponent<score_line>();
        line.name_obj = Label("name", scoreLine);
        line.kills_obj = Label("kills", scoreLine);
        line.deaths_obj = Label("deaths", scoreLine);
        line.score_obj = Label("score", scoreLine);

        // ---- managers ----
        flexi_prefab_manager prefabs = new GameObject("PrefabManager").AddComponent<flexi_prefab_manager>();
        // Both managers are active, top-level objects, so their scripts wake at once with empty
        // arrays and get them only afterwards.
        prefabs.block_prefabs = new GameObject[] { blockCube, objCube, waterCube, guiCube, previewCube, blockCubeShadow };
        prefabs.enemy_bullets = new GameObject[] { enemyFire, enemyRocket, enemyPoison, effect };
        flexi_material_manager materials = new GameObject("MaterialManager").AddComponent<flexi_material_manager>();
        // Four blank materials fill the character skins.
        materials.chara_skins = new Material[] { new Material(), new Material(), new Material(), new Material() };
        new GameObject("Astar").AddComponent<AstarPath>();

        // ---- HUD ----
        GameObject uiRoot = new GameObject("UI Root");
        // The HUD hangs under UI Root/UICamera/main_panel. The joystick camera is a separate child
        // of UI Root.
        GameObject uiCamera = Child("UICamera", uiRoot);
        uiCamera.AddComponent<Camera>();
        GameObject mainPanel = Child("main_panel", uiCamera);
        GameObject joystickCamera = Child("JoystickCamera", uiRoot);
        joystickCamera.AddComponent<Camera>();

        // The health label starts at "100"; labels given no text start empty.
        Label("health_label", mainPanel, "100");
        Label("ammo_label", mainPanel);
        Label("max_ammo_label", mainPanel);
        Label("stock_ammo_label", mainPanel);
        Label("ready_time_label", mainPanel);
        Label("round_time_label", mainPanel);
        Label("lap_number", mainPanel);
        Label("respawn_label", mainPanel);
        Label("team_ticket_label", mainPanel);
        Label("server_ip_label", mainPanel);
        Label("item_label", mainPanel, "ITEMS");
        Label("killed_zombies", mainPanel, "0");
        GameObject finishLabel = Label("finish_label", mainPanel, "FINISH");
        finishLabel.SetActive(false);
        GameObject blockModeLabel = Label("block_mode_label", mainPanel, "ADD");
        // Only the weapon cursor gets a position of its own. Every other HUD child sits at its
        // parent's origin, because Child keeps local values.
        Sprite("WEAPON_CURSOR", mainPanel).transform.localPosition = new Vector3(-121.7092f, -145.9274f, 0f);
        Sprite("SELECT_CURSOR", mainPanel);
        Sprite("SlicedSprite (team_ticket)", mainPanel);
        Sprite("Item_menu_BG", mainPanel);
        Sprite("item_title_bg", mainPanel);
        GameObject sniperScope = Sprite("sniper_scope", mainPanel);
        // The spread scales the crosshair's holder, which stays active while zooming hides the sprite.
        GameObject crosshair = Child("dynamic_cross", mainPanel);
        crosshair.AddComponent<dynamic_cross>();
        Sprite("SlicedSprite (crosshair)", crosshair);
        // The damage arrow is handed to the controller at the end.
        GameObject damageArrow = Sprite("damage_arrow", mainPanel);
        damageArrow.AddComponent<damage_arrow>();
        // The progress circle starts hidden; the controller gets it.
        GameObject progressCircle = Sprite("progress_circle", mainPanel);
        progressCircle.SetActive(false);
        GameObject gaugeStart = Sprite("position_gauge_start", mainPanel);
        GameObject gaugeEnd = Sprite("position_gauge_end", mainPanel);

        // The buttons of the game controller (it gets them as targets once it exists).
        GameObject[] controllerButtons = {
            Button("ready_button", mainPanel, null, "player_ready", touchable: true),
            Button("trash_button", mainPanel, null, "trash_item", touchable: true),
            Button("save_button", mainPanel, null, "save_file", touchable: true),
            Button("obj_button", mainPanel, null, "", touchable: true),
            Button("menu_button", mainPanel, null, "", touchable: true),
            Button("resume_button", mainPanel, null, "goto_edit_mode", touchable: true),
            Button("item_page_button", mainPanel, null, "next_item_page", touchable: true),
            Button("scoreboard_button", mainPanel, null, "toggle_score_board", touchable: true)
        };
        // The code fetches buttons from the array by index: 6 is item_page_button here, and 7 is
        // the scoreboard button at the controller. Reordering the array breaks both lookups.
        GameObject pageButton = controllerButtons[6];
        Label("item_page_label", pageButton, "1/2");
        // Zoom, reload and ride-titan get the player as their target later on. "Sprite (gun)" and
        // "Sprite (jump)" have no function.
        GameObject zoomButton = Button("ZOOM_BUTTON", mainPanel, null, "button_zoom", touchable: true);
        Button("Sprite (gun)", mainPanel, null, "", touchable: true);
        Button("Sprite (jump)", mainPanel, null, "", touchable: true);
        GameObject reloadButton = Button("Reload Button", mainPanel, null, "ButtonReload", touchable: true);
        GameObject rideTitanButton = Button("RIDE_TITAN_BUTTON", mainPanel, null, "button_titan", touchable: true);

        // The player's gauge is handed to both the player and the controller.
        GameObject playerHealth = HealthGauge("player_health", mainPanel);
        HealthGauge("titan_health", mainPanel);

        GameObject scoreRoot = Child("score_root", mainPanel);
        GameObject scoreGrid = Child("score_grid", scoreRoot);
        scoreGrid.AddComponent<UIGrid>();
        // The score root is hidden only after UIGrid has been added while the grid was active, so
        // that component has already woken.
        scoreRoot.SetActive(false);

        GameObject chatWin = Child("chat_win", mainPanel);
        GameObject chatInput = Child("chat_input", chatWin);
        chatInput.AddComponent<UIInput>();
        chatInput.AddComponent<ChatInput>();
        GameObject killLog = Child("kill_log_win", mainPanel);

        // The plan button template is handed to FmPlanManager as the button prefab.
        GameObject planButton = Template("plan_button");
        Label("plan_name", planButton);
        planButton.AddComponent<BoxCollider>();
        planButton.AddComponent<UIButtonMessage>().functionName = "on_plan_button";
        GameObject planPanel = Child("plan_file_panel", mainPanel);
        // Deactivated so that FmPlanManager wakes with plan_button_prefab already set, when the
        // panel is activated again.
        planPanel.SetActive(false);
        planPanel.AddComponent<FmPlanManager>().plan_button_prefab = planButton;
        planPanel.SetActive(true);

        // Each message template has a single child label.
        GameObject msg = MessageTemplate("i_prefabMsg");
        GameObject msgRed = MessageTemplate("i_prefabMsgRed");
        GameObject msgGreen = MessageTemplate("i_prefabMsgGreen");
        GameObject msgBlue = MessageTemplate("i_prefabMsgBlue");
        GameObject bigMsgRed = MessageTemplate("i_prefabBigMsgRed");
        GameObject bigMsgGreen = MessageTemplate("i_prefabBigMsgGreen");
        GameObject bigMsgBlue = MessageTemplate("i_prefabBigMsgBlue");

        // The racing item button hides itself until an item box gives an item.
        GameObject racingItem = Child("racing_item_button", mainPanel);
        // The same pattern: the item sprite is assigned before hf_racing_item_button wakes.
        racingItem.SetActive(false);
        racingItem.AddComponent<hf_racing_item_button>().item_sprite_obj = Sprite("racing_item_sprite", racingItem);
        racingItem.SetActive(true);

        // The touch sticks: the left one moves, the right one turns the camera.
        GameObject moveAnchor = Child("move_stick_anchor", joystickCamera);
        moveAnchor.AddComponent<UIAnchor>();
        GameObject turnAnchor = Child("turn_stick_anchor", joystickCamera);
        turnAnchor.AddComponent<UIAnchor>();

        // ---- the block cursor ----
        GameObject cursorCube = new GameObject("cursor_cube");
        // The cursor cube is shared by the camera ray and the controller; the cursor area goes
        // only to the ray and starts hidden.
        cursorCube.AddComponent<MeshRenderer>();
        GameObject cursorArea = new GameObject("cursor_area");
        cursorArea.AddComponent<MeshRenderer>();
        cursorArea.SetActive(false);

        // ---- the player ----
        GameObject player = new GameObject("FPSPlayer");
        // Inactive so that no player script wakes before its fields are set and the controller
        // object exists, which happens at activation below.
        player.SetActive(false);
        player.tag = "Player";
        // The same capsule as the zombie templates.
        CharacterController cc = player.AddComponent<CharacterController>();
        cc.height = 1.8f;
        cc.radius = 0.4f;
        // Feet at the player's origin, as vp_FPSController sets it back after a crouch.
        cc.center = new Vector3(0f, 0.9f, 0f);
        player.AddComponent<NetworkView>();
        player.AddComponent<AudioSource>();
        player.AddComponent<Target>();

        // The MainCamera tag makes this the camera that Camera.main returns. The camera sits at
        // the player's origin until vp_FPSCamera applies its offset.
        GameObject fpsCamera = Child("FPSCamera", player);
        fpsCamera.tag = "MainCamera";
        fpsCamera.AddComponent<Camera>();
        fpsCamera.AddComponent<AudioSource>();
        GameObject weaponCamera = Child("WeaponCamera", fpsCamera);
        weaponCamera.AddComponent<Camera>();
        // Weapons are found by model index in name order: 1 punch/sword, 2 handgun, 3 rifle and
        // laser, 4 sniper and titan cannon, 5 the block in hand.
        // The punch never runs out and strikes as the turn stick is let go; the sniper has a scope.
        Weapon("1_punch", fpsCamera, bullet, 999999, 0, 0.4f).GetComponent<vp_FPSShooter>().is_second_fire = true;
        // The magazine size sets both the current and the maximum ammo, so each weapon starts
        // full. The stock sets the reserve, and the rate goes to ProjectileFiringRate as given.
        Weapon("2_handgun", fpsCamera, bullet, 12, 60, 0.3f);
        Weapon("3_rifle", fpsCamera, bullet, 30, 120, 0.1f);
        Weapon("4_sniper", fpsCamera, bullet, 5, 20, 1f).GetComponent<vp_FPSShooter>().is_sniper = true;
        // The block weapon fires block_bullet. Its weapon_cube child is handed to the controller
        // together with the weapon itself.
        GameObject blockWeapon = Weapon("5_block", fpsCamera, blockBullet, 999999, 0, 0.25f);
        GameObject weaponCube = Child("weapon_cube", blockWeapon);
        weaponCube.AddComponent<MeshRenderer>();
        weaponCube.AddComponent<uv_texture>();

        GameObject selfMesh = Child("SelfMesh", player);
        // Deactivated while PlayerMeshController is added and filled. Even after reactivation, it
        // wakes only once the still-inactive player is activated.
        selfMesh.SetActive(false);
        // A second skinned mesh beside PlayerMeshParts' own "mesh" child; the player gets this one
        // as self_mesh_mesh.
        GameObject selfMeshMesh = Child("self_mesh", selfMesh);
        selfMeshMesh.AddComponent<SkinnedMeshRenderer>();
        PlayerMeshParts(selfMesh, effect, ragdoll);
        PlayerMeshController selfMeshComp = selfMesh.GetComponent<PlayerMeshController>();
        selfMeshComp.is_self_mesh = true;
        selfMeshComp.player_obj = player;
        selfMeshComp.player_camera_obj = fpsCamera;
        selfMesh.SetActive(true);

        // The hand camera shows the held weapon, which bobs under it.
        GameObject handCamera = new GameObject("HUDCAMERA_zombie");
        handCamera.AddComponent<Camera>();
        GameObject handWeapons = Child("hand_weapons", handCamera);
        handWeapons.AddComponent<hf_hover_move>();
        // The map camera goes to the player as top_camera_obj and to the controller as map_camera.
        GameObject mapCamera = new GameObject("MapCamera");
        mapCamera.AddComponent<Camera>();

        flexi_camera_ray ray = fpsCamera.AddComponent<flexi_camera_ray>();
        ray.cursor_cube_obj = cursorCube;
        ray.cursor_area_obj = cursorArea;
        // The eye height the controller gives a standing player; a walking speed of about 8 units/s.
        fpsCamera.AddComponent<vp_FPSCamera>().PositionOffset = new Vector3(0f, 1.55f, 0.1f);
        player.AddComponent<vp_FPSController>().MotorAcceleration = 0.05f;
        vp_FPSPlayer playerComp = player.AddComponent<vp_FPSPlayer>();
        playerComp.top_camera_obj = mapCamera;
        playerComp.dynamic_cross_obj = crosshair;
        playerComp.prefab_ragdoll = ragdoll;
        playerComp.prefab_just_burning = justBurning;
        playerComp.self_mesh_mesh = selfMeshMesh;
        playerComp.player_health_obj = playerHealth;
        playerComp.titan_ride_button_obj = rideTitanButton;
        playerComp.player_circles = circles;
        player.AddComponent<vp_FPSCrosshair>();
        // Made after the player (scripts start in the order their objects were made) and active
        // before it wakes, so that the player finds it; its scripts come last.
        GameObject controllerObj = new GameObject("GameController");
        // The first eight buttons now target the still-empty controller object, which gets its
        // scripts further down.
        foreach (GameObject button in controllerButtons) button.GetComponent<UIButtonMessage>().target = controllerObj;
        foreach (GameObject button in new[] { zoomButton, reloadButton, rideTitanButton }) button.GetComponent<UIButtonMessage>().target = player;
        // The player finds the sniper scope as it wakes; the scope shows only while zoomed with the sniper.
        player.SetActive(true);
        sniperScope.SetActive(false);

        // The left stick moves and the right one, made with the second flag, turns the camera.
        // Both are made after the player is active.
        Joystick("move_stick", joystickCamera, player, moveAnchor, false);
        Joystick("turn_stick", joystickCamera, player, turnAnchor, true);

        // ---- the race course (only a race counts its round clock up) ----
        if (GameParams.ROUND_TIME_MODE == 2)
        {
            // The drum template gets an hf_item_box of its own and is tagged like the oil drum.
            GameObject drum = Template("drum", "oil_drum");
            drum.AddComponent<BoxCollider>();
            drum.AddComponent<NetworkView>();
            drum.AddComponent<hf_item_box>();
            // Each tile's ground box runs from 0 to 30 in local x and z, with its top at y 0,
            // since the center is at -0.5 and the height is 1. The spawn point sits at the tile
            // origin, and the drum point at x 10, 15 and 20 for tiles 0, 1 and 2.
            GameObject[] tiles = new GameObject[3];
            for (int i = 0; i < tiles.Length; i++)
            {
                tiles[i] = Template("race_tile_" + i);
                BoxCollider ground = tiles[i].AddComponent<BoxCollider>();
                ground.center = new Vector3(15f, -0.5f, 15f);
                ground.size = new Vector3(30f, 1f, 30f);
                Child("spawn_point", tiles[i]).tag = "spawn_point";
                GameObject drumPoint = Child("drum_spawn_point", tiles[i]);
                drumPoint.tag = "drum_spawn_point";
                drumPoint.transform.localPosition = new Vector3(10f + 5f * i, 0.5f, 15f);
            }
            GameObject field = new GameObject("GameField");
            // Inactive so that hf_game_field wakes with its tiles and drum already set.
            field.SetActive(false);
            hf_game_field fieldComp = field.AddComponent<hf_game_field>();
            fieldComp.race_field_prefabs = tiles;
            fieldComp.prefab_drum = drum;
            field.SetActive(true);
        }

        // ---- the game controller ----
        controllerObj.SetActive(false);
        controllerObj.AddComponent<NetworkView>();
        controllerObj.AddComponent<AudioSource>();
        controllerObj.AddComponent<init_stage_background>();
        flexi_mine_controller c = controllerObj.AddComponent<flexi_mine_controller>();
        c.is_gene_zombie = true;
        c.i_prefabMultiCube = blockCube;
        c.i_prefabMultiObjCube = objCube;
        c.i_prefabMultiWaterCube = waterCube;
        c.i_prefabMultiBlockObjCube = blockObjCube;
        c.i_prefabMultiPreviewObjCube = previewCube;
        c.i_prefabGuiMultiCube = guiCube;
        c.i_prefabBlockDebri = debri;
        c.i_prefabItemBlockDebri = debri;
        c.i_prefabSatellite = satellite;
        c.i_prefabEnemySpawn = enemySpawn;
        c.i_prefabPlayerSpawn = playerSpawn;
        c.i_prefabTntGene = tntGene;
        c.i_prefabOilDrum = oilDrum;
        c.i_prefabSentryGun = sentry;
        c.i_prefabPlayerMesh = playerMesh;
        c.i_prefabRocket = rocket;
        c.i_prefabGrenade = grenade;
        c.i_prefabGrenadeLauncher = grenadeLauncher;
        c.i_prefabBulletLine = bulletLine;
        c.i_prefabTitan = titan;
        c.i_prefabTitanFire = titanFire;
        c.i_prefabMsg = msg;
        c.i_prefabMsgRed = msgRed;
        c.i_prefabMsgGreen = msgGreen;
        c.i_prefabMsgBlue = msgBlue;
        c.i_prefabBigMsgRed = bigMsgRed;
        c.i_prefabBigMsgGreen = bigMsgGreen;
        c.i_prefabBigMsgBlue = bigMsgBlue;
        c.i_prefabBELT = belt;
        c.i_prefabMine = mine;
        c.i_prefabTitanSpawn = titanSpawn;
        c.i_prefabTitanCallItem = titanCallItem;
        c.i_prefabItemCapsule = itemCapsule;
        c.i_prefabItemSpeed = itemSpeed;
        c.i_prefabItemShield = itemShield;
        c.i_prefabEditBlock = editBlock;
        c.block_shooter_obj = blockWeapon;
        c.i_weapon_cube_obj = weaponCube;
        c.cursor_cube_obj = cursorCube;
        c.score_grid_obj = scoreGrid;
        c.score_line_prefab = scoreLine;
        c.score_root_obj = scoreRoot;
        c.scoreboard_button_obj = controllerButtons[7];
        c.progress_circle_obj = progressCircle;
        c.block_mode_button_label_obj = blockModeLabel;
        c.chat_win_obj = chatWin;
        c.chat_input_obj = chatInput;
        c.kill_log_win_obj = killLog;
        c.player_health_obj = playerHealth;
        c.position_gauge_start_obj = gaugeStart;
        c.position_gauge_end_obj = gaugeEnd;
        c.slot_button_prefab = slotButton;
        c.slot_num_prefab = slotNum;
        c.zombie_prefabs = zombies;
        c.finish_label = finishLabel;
        c.main_ui_camera_obj = uiCamera;
        c.joystick_ui_camera_obj = joystickCamera;
        // The same UI camera object is given both as main_ui_camera_obj and as ui_camera.
        c.ui_camera = uiCamera;
        c.hand_camera = handCamera;
        c.map_camera = mapCamera;
        c.damage_arrow_obj = damageArrow;
        // Last step: every script on the controller wakes now, after the player and every other
        // object in the scene exist.
        controllerObj.SetActive(true);
    }

    // A map in streamingAssets, written once through the game's own map writer. On Android, where
    // streamingAssets is a URL that only WWW reads, it is where android_streaming copies it: persistent data.
    static void WriteDefaultMap(string name, short hsize, int layers)
    {
        string path = Path.Combine(Application.platform == RuntimePlatform.Android ? Application.persistentDataPath : Application.streamingAssetsPath, name);
        // An existing file is kept as it is, so changes to these constants only show up once the
        // file is removed.
        if (File.Exists(path)) return;
        short[] blocks = new short[hsize * hsize * MAP_VSIZE];
        for (int y = 0; y < layers; y++)
            for (int i = 0; i < hsize * hsize; i++)
                blocks[y * hsize * hsize + i] = (short)(y == 0 ? 7 : 1);
        FlexiMineLevel level = new FlexiMineLevel(hsize, MAP_VSIZE, blocks);
        level.p_spawn_x = hsize / 2;
        level.p_spawn_y = layers;
        level.p_spawn_z = hsize / 2;
        FlexiNbt.save_map2(path, level);
    }

    static GameObject Template(string name, string tag = "Untagged")
    {
        // Templates are top-level and inactive, so none of their own scripts run.
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.tag = tag;
        return go;
    }

    static GameObject Sprite(string name, GameObject parent)
    {
        GameObject go = Child(name, parent);
        go.AddComponent<UISprite>();
        return go;
    }

    static GameObject HealthGauge(string name, GameObject parent)
    {
        // Inactive while hf_player_health gets its name label and gauge sprite, so it wakes with
        // both set.
        GameObject go = Child(name, parent);
        go.SetActive(false);
        hf_player_health health = go.AddComponent<hf_player_health>();
        health.player_name = Label(name + "_name", go);
        health.health_gauge = Sprite(name + "_gauge", go);
        go.SetActive(true);
        return go;
    }

    static GameObject MessageTemplate(string name)
    {
        GameObject go = Template(name);
        Label("label", go);
        return go;
    }

    static GameObject ChunkTemplate(string name, int objmode, bool collider, string tag)
    {
        GameObject go = Template(name, tag);
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>();
        if (collider) go.AddComponent<MeshCollider>();
        // The collider is optional; every chunk template gets a mesh filter, a renderer and a
        // ChunkMaker.
        go.AddComponent<ChunkMaker>().objmode = objmode;
        return go;
    }

    static GameObject ItemTemplate(string name, int type)
    {
        GameObject go = Template(name);
        // A trigger sphere, so the item does not block movement.
        go.AddComponent<SphereCollider>().isTrigger = true;
        go.AddComponent<NetworkView>();
        go.AddComponent<hf_item>().item_type = type;
        return go;
    }

    static GameObject RocketTemplate(string name, RocketJs.Type type, GameObject explosion)
    {
        GameObject go = Template(name);
        go.AddComponent<SphereCollider>().radius = 0.2f;
        // Rockets keep the default rigidbody, with gravity on, unlike bullets.
        go.AddComponent<Rigidbody>();
        go.AddComponent<NetworkView>();
        RocketJs rocket = go.AddComponent<RocketJs>();
        rocket.type = type;
        rocket.exp_prefab = explosion;
        return go;
    }

    static GameObject BulletTemplate(string name, float damage, GameObject explosion)
    {
        GameObject go = Template(name);
        // A smaller sphere than rockets, gravity off, and an impulse force of 100 on every bullet.
        go.AddComponent<SphereCollider>().radius = 0.05f;
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.useGravity = false;
        flexi_bullet_controller b = go.AddComponent<flexi_bullet_controller>();
        b.Damage = damage;
        b.impulseForce = 100f;
        b.explosion = explosion;
        return go;
    }

    static GameObject ZombieTemplate(string name)
    {
        GameObject go = Template(name, "enemy");
        CharacterController body = go.AddComponent<CharacterController>();
        body.height = 1.8f;
        body.radius = 0.4f;
        body.center = new Vector3(0f, 0.9f, 0f);
        // A kinematic rigidbody beside the CharacterController, tagged "enemy".
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<NetworkView>();
        go.AddComponent<Target>();
        go.AddComponent<flexi_chara_controller>();
        return go;
    }

    // The parts a character model's PlayerMeshController uses: animator, skins, weapon models and
    // muzzle flash.
    static void PlayerMeshParts(GameObject go, GameObject effect, GameObject ragdoll)
    {
        // Builds four weapon models, a muzzle flash, a rib with both hands, and a mesh with a
        // skinned renderer. Six blank audio clips are added, and the shared effect serves every
        // effect prefab.
        go.AddComponent<Animator>();
        go.AddComponent<CharaMeshManager>();
        go.AddComponent<AudioSource>();
        PlayerMeshController mesh = go.AddComponent<PlayerMeshController>();
        mesh.weapon_objs = new GameObject[4];
        for (int i = 0; i < mesh.weapon_objs.Length; i++) mesh.weapon_objs[i] = Child("weapon_model_" + i, go);
        mesh.mflash_obj = Child("muzzle_flash", go);
        mesh.rib_obj = Child("rib", go);
        mesh.right_hand_obj = Child("right_hand", mesh.rib_obj);
        mesh.left_hand_obj = Child("left_hand", mesh.rib_obj);
        mesh.mesh_obj = Child("mesh", go);
        mesh.mesh_obj.AddComponent<SkinnedMeshRenderer>();
        mesh.exp_prefab = effect;
        mesh.prefab_ragdoll = ragdoll;
        mesh.prefab_just_burning = effect;
        mesh.prefab_shield = effect;
        mesh.prefab_dash_effect = effect;
        mesh.prefab_warp_effect = effect;
        mesh.sound_objs = new AudioClip[] { new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip() };
    }

    static GameObject PlayerMeshTemplate(string name, GameObject effect, GameObject ragdoll, string tag)
    {
        // A 1.8-high capsule, tagged by the caller, with the same parts as the local player's own
        // mesh.
        GameObject go = Template(name, tag);
        CapsuleCollider body = go.AddComponent<CapsuleCollider>();
        body.height = 1.8f;
        go.AddComponent<NetworkView>();
        go.AddComponent<Target>();
        PlayerMeshParts(go, effect, ragdoll);
        return go;
    }

    // A weapon in its own group under the camera (the camera shows a weapon by activating its
    // group); its muzzle is a unit ahead, outside the player's own box.
    static GameObject Weapon(string name, GameObject camera, GameObject projectile, int magazine, int stock, float rate)
    {
        // Example: FPSCamera/1_punch_group/1_punch.
        GameObject go = Child(name, Child(name + "_group", camera));
        vp_FPSWeapon weapon = go.AddComponent<vp_FPSWeapon>();
        weapon.DefaultPosition = new Vector3(0f, 0f, 1f);
        vp_FPSShooter shooter = go.AddComponent<vp_FPSShooter>();
        shooter.ProjectilePrefab = projectile;
        shooter.m_AmmoCount = magazine;
        shooter.AmmoMaxCount = magazine;
        shooter.stock_ammo_count = stock;
        shooter.ProjectileFiringRate = rate;
        return go;
    }

    static void Joystick(string name, GameObject parent, GameObject player, GameObject anchor, bool second)
    {
        GameObject go = Child(name, parent);
        // Inactive while the stick's player, anchor and second flag are set, so
        // FlexiJoystickController wakes with them.
        go.SetActive(false);
        go.AddComponent<Joystick>();
        FlexiJoystickController stick = go.AddComponent<FlexiJoystickController>();
        stick.player_obj = player;
        stick.anchor_obj = anchor;
        stick.is_second_stick = second;
        go.SetActive(true);
    }
}
