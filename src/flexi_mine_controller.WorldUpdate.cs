/*
 * Keeps the controller's world state in step with the player: it rebuilds meshes for loaded map
 * chunks, loads and unloads map fields around the player, moves the pathfinding grid, places
 * objects for marker blocks and fills the inventory GUI grid. update_chunks drives streaming,
 * calling MyField.getFieldWithPos, load_fld and unload_fld, and findUpdatedChunk picks which chunk
 * to rebuild next. The chunk's needBlockUpdate, needItemUpdate and needWaterUpdate flags are
 * shared state: they mark pending work, and clearing them ends it. On a network client, a chunk's
 * network_stats value controls whether its data is requested from the server before it is built.
 * The RPC methods recreate objects on other peers after put_real_objs or other code announces
 * them.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Pathfinding;

public partial class flexi_mine_controller : MonoBehaviour
{
    /// <summary>
    /// Copies the eight weapon slots and one 32-slot page of item slots into fixed cells of
    /// gui_chunk.blocks, then pushes the array to the GUI ChunkMaker so the grid is redrawn.
    /// </summary>
    public static void refresh_item_menu_gui_slots()
    {
        gui_chunk.blocks[111] = player_class_obj.weapon_slots[0];
        gui_chunk.blocks[112] = player_class_obj.weapon_slots[1];
        gui_chunk.blocks[113] = player_class_obj.weapon_slots[2];
        gui_chunk.blocks[114] = player_class_obj.weapon_slots[3];
        gui_chunk.blocks[115] = player_class_obj.weapon_slots[4];
        gui_chunk.blocks[116] = player_class_obj.weapon_slots[5];
        gui_chunk.blocks[117] = player_class_obj.weapon_slots[6];
        gui_chunk.blocks[118] = player_class_obj.weapon_slots[7];
        // Each page holds 32 items, shown as four groups of eight cells. With item_slot_page_index
        // 1, blocks[311] gets item_slots[32] and blocks[618] gets item_slots[63], so item_slots
        // must have at least (page + 1) * 32 entries.
        gui_chunk.blocks[311] = player_class_obj.item_slots[0 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[312] = player_class_obj.item_slots[1 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[313] = player_class_obj.item_slots[2 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[314] = player_class_obj.item_slots[3 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[315] = player_class_obj.item_slots[4 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[316] = player_class_obj.item_slots[5 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[317] = player_class_obj.item_slots[6 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[318] = player_class_obj.item_slots[7 + player_class_obj.item_slot_page_index * 32];

        gui_chunk.blocks[411] = player_class_obj.item_slots[8 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[412] = player_class_obj.item_slots[9 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[413] = player_class_obj.item_slots[10 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[414] = player_class_obj.item_slots[11 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[415] = player_class_obj.item_slots[12 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[416] = player_class_obj.item_slots[13 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[417] = player_class_obj.item_slots[14 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[418] = player_class_obj.item_slots[15 + player_class_obj.item_slot_page_index * 32];

        gui_chunk.blocks[511] = player_class_obj.item_slots[16 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[512] = player_class_obj.item_slots[17 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[513] = player_class_obj.item_slots[18 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[514] = player_class_obj.item_slots[19 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[515] = player_class_obj.item_slots[20 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[516] = player_class_obj.item_slots[21 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[517] = player_class_obj.item_slots[22 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[518] = player_class_obj.item_slots[23 + player_class_obj.item_slot_page_index * 32];

        gui_chunk.blocks[611] = player_class_obj.item_slots[24 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[612] = player_class_obj.item_slots[25 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[613] = player_class_obj.item_slots[26 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[614] = player_class_obj.item_slots[27 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[615] = player_class_obj.item_slots[28 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[616] = player_class_obj.item_slots[29 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[617] = player_class_obj.item_slots[30 + player_class_obj.item_slot_page_index * 32];
        gui_chunk.blocks[618] = player_class_obj.item_slots[31 + player_class_obj.item_slot_page_index * 32];
        
        // gui_maker is looked up again on every call. SetField then gets the arrays that were just
        // written, so the change only appears after this step.
        gui_maker = (ChunkMaker)gui_chunk.block_obj.GetComponent("ChunkMaker");
        gui_maker.SetField(gui_chunk.blocks, gui_chunk.lights, 8);
    }
    
    /// <summary>
    /// Updates only the eight weapon cells. The item cells keep whatever an earlier
    /// refresh_item_menu_gui_slots call left in them.
    /// </summary>
    public static void refresh_weapon_menu_gui_slots()
    {
        gui_chunk.blocks[111] = player_class_obj.weapon_slots[0];
        gui_chunk.blocks[112] = player_class_obj.weapon_slots[1];
        gui_chunk.blocks[113] = player_class_obj.weapon_slots[2];
        gui_chunk.blocks[114] = player_class_obj.weapon_slots[3];
        gui_chunk.blocks[115] = player_class_obj.weapon_slots[4];
        gui_chunk.blocks[116] = player_class_obj.weapon_slots[5];
        gui_chunk.blocks[117] = player_class_obj.weapon_slots[6];
        gui_chunk.blocks[118] = player_class_obj.weapon_slots[7];
        
        gui_maker = (ChunkMaker)gui_chunk.block_obj.GetComponent("ChunkMaker");
        gui_maker.SetField(gui_chunk.blocks, gui_chunk.lights, 8);
    }
    
    /// <summary>
    /// FmStatSharp.is_item_slots_disp picks the full item view or the weapon-only view.
    /// refresh_all_slot_num then runs in both cases.
    /// </summary>
    public static void refresh_slots()
    {
        if (FmStatSharp.is_item_slots_disp) {
            refresh_item_menu_gui_slots();
        } else {
            refresh_weapon_menu_gui_slots();
        }
        refresh_all_slot_num();
    }
    
    /// <summary>
    /// Works on the first graph only and casts it to LayerGridGraph, so any other graph type there
    /// throws InvalidCastException. Width and depth are truncated to int. UpdateSizeFromWidthDepth
    /// must run last so the graph picks up the new size.
    /// </summary>
    public virtual void set_astar_pos(float x, float y, float z, float width, float depth)
    {
        (((LayerGridGraph)astar_comp.astarData.graphs[0])).center.x = x;
        (((LayerGridGraph)astar_comp.astarData.graphs[0])).center.y = y;
        (((LayerGridGraph)astar_comp.astarData.graphs[0])).center.z = z;
        (((LayerGridGraph)astar_comp.astarData.graphs[0])).width = (int)width;
        (((LayerGridGraph)astar_comp.astarData.graphs[0])).depth = (int)depth;
        (((LayerGridGraph)astar_comp.astarData.graphs[0])).UpdateSizeFromWidthDepth();
    }
    
    /// <summary>
    /// Moves the pathfinding grid and rescans only after the player has gone far enough, so the
    /// costly exec_map_scan does not run every frame.
    /// </summary>
    public virtual void update_player_astar()
    {
        Vector3 current_chunk_pos = get_player_chunk_pos();
        // Uses the Manhattan distance in chunks from the last recentre. Starting from (10,10), a
        // move to (12,11) gives 3 and nothing changes. A move to (12,12) gives 4 and the grid is
        // recentred.
        if (Mathf.Abs(astar_chunk_x - current_chunk_pos.x) + Mathf.Abs(astar_chunk_z - current_chunk_pos.z) < 4) {
        } else {
            astar_chunk_x = (int)current_chunk_pos.x;
            astar_chunk_z = (int)current_chunk_pos.z;
            // Centres the grid on the player's world x/z at height 0 and makes it three chunks
            // wide and deep. The stored chunk, not this exact position, is the reference for the
            // next distance check.
            set_astar_pos(player_transform.position.x, 0, player_transform.position.z, 3 * MyField.CHUNKSZ, 3 * MyField.CHUNKSZ);
            exec_map_scan();
        }
    }
    
    /// <summary>
    /// Formats seconds as minutes:seconds. Minutes are not padded and have no upper bound, and
    /// seconds are padded to two digits.
    /// </summary>
    public static string get_time_text(float p_time)
    {
        // The negated test also catches NaN, so NaN, zero and negative input all become 0 and give
        // "0:00".
        if (!(p_time > 0)){
            p_time = 0;
        }
        // Any fraction is dropped first. For example, 125.7 becomes 125, giving 125 % 60 = 5
        // seconds, shown as "05", and 2 minutes, shown as "2:05".
        float thisTime = Mathf.Floor(p_time);
        float thisSec = Mathf.Floor(thisTime % 60);
        string secText = string.Empty;
        if (!(thisSec >= 10)){
            secText = "0" + Mathf.Floor(thisTime % 60).ToString();
        }
        else{
            secText = Mathf.Floor(thisTime % 60).ToString();
        }
        return Mathf.Floor(thisTime / 60).ToString() + ":" + secText;
    }
    
    /// <summary>
    /// Formats seconds as minutes:seconds:milliseconds. The milliseconds come from the fractional
    /// part and are padded to three digits. Unlike get_time_text, the input is not clamped.
    /// </summary>
    public static string get_race_time_text(float p_time)
    {
        float thisTime = Mathf.Floor(p_time);
        // This is the fractional part scaled to milliseconds. For 65.5, thisTime is 65 and
        // thisMSec is floor(65500 − 65000) = 500, so the result is "1:05:500".
        float thisMSec = Mathf.Floor(p_time * 1000 - thisTime * 1000);
        float thisSec = Mathf.Floor(thisTime % 60);
        string secText = string.Empty;
        if (!(thisSec >= 10)){
            secText = "0" + Mathf.Floor(thisTime % 60).ToString();
        }
        else{
            secText = Mathf.Floor(thisTime % 60).ToString();
        }
        string mSecText = string.Empty;
        // Pads to three digits: 7 becomes "007", 42 becomes "042" and 500 stays "500".
        if (!(thisMSec >= 10)){
            mSecText = "00" + thisMSec.ToString();
        }
        else{
            if (!(thisMSec >= 100)){
                mSecText = "0" + thisMSec.ToString();
            }
            else{
                mSecText = thisMSec.ToString();
            }
        }
        return Mathf.Floor(thisTime / 60).ToString() + ":" + secText + ":" + mSecText;
    }
    
    /// <summary>
    /// Walks every block of the loaded map once and places the objects that certain block values
    /// stand for. On some setups it also sums all block values and checks the sum against the map
    /// file, leaving the scene if they do not match.
    /// </summary>
    public virtual void put_real_objs()
    {
        // Edit mode returns at once, so no objects are placed and no check is made there.
        if (FmStatSharp.is_edit_mode) {return ;}
        int valid_number = 0;
        int current_block = 0;
        GameObject placed_obj = null;
        NetworkViewID view_id = default(NetworkViewID);
        // The bound checks inside the loops skip the last two values of each axis. In effect, each
        // coordinate runs from 0 up to its axis maximum minus 2.
        for (int y = 0; y <= MyField.CHUNKVMAX * MyField.CHUNKSZ; y++)
        {
            if (y < 0 || y >= MyField.CHUNKVMAX * MyField.CHUNKSZ - 1){
                continue;
            }
            for (int x = 0; x <= MyField.CHUNKMAX * MyField.CHUNKSZ; x++)
            {
                if (x < 0 || x >= MyField.CHUNKMAX * MyField.CHUNKSZ - 1){
                    continue;
                }
                for (int z = 0; z <= MyField.CHUNKMAX * MyField.CHUNKSZ; z++)
                {
                    if (z < 0 || z >= MyField.CHUNKMAX * MyField.CHUNKSZ - 1){
                        continue;
                    }
                    current_block = MyField.getBlock(x, y, z);
                    // The sum includes every visited block, not only the ones that place objects.
                    // Note that the condition here differs from the later validation condition: an
                    // Android session with is_custom_multi builds the sum but never checks it.
                    if ((FmStatSharp.is_dedicated && FmStatSharp.is_custom_multi) || Application.platform == RuntimePlatform.Android) {
                        valid_number = valid_number + current_block;
                    }
                    // Block 121 places a satellite only when game_mode is 1 or 5. Otherwise it is
                    // just logged with the mode and stage name.
                    if (current_block == 121) {
                        if (FmStatSharp.current_game_stage.game_mode == 1 || FmStatSharp.current_game_stage.game_mode == 5) {
                            Debug.Log("Satellite found");
                            placed_obj = (GameObject)Instantiate(SP.i_prefabSatellite, new Vector3(x, y, z) + new Vector3(- 0.5f, - 1f, - 0.5f), Quaternion.identity);
                            placed_obj.gameObject.transform.rotation = Quaternion.Euler(- 90, 0, 0);
                            // When networked, a fresh view ID is given to the local object and
                            // sent in the RPC. Both peers then share the same NetworkView
                            // identity. OthersBuffered also replays the call to peers that join
                            // later.
                            if (Network.peerType != NetworkPeerType.Disconnected) {
                                view_id = Network.AllocateViewID();
                                placed_obj.GetComponent<NetworkView>().viewID = view_id;
                                GetComponent<NetworkView>().RPC("rpc_satellite", RPCMode.OthersBuffered, new object[] {placed_obj.transform.position, placed_obj.transform.rotation, view_id});
                            }
                        } else {
                            Debug.Log("Satellite did not set : " + FmStatSharp.current_game_stage.game_mode.ToString() + " : " + FmStatSharp.current_game_stage.name);
                        }
                    } else {
                        if (current_block == 199) {
                            placed_obj = (GameObject)Instantiate(SP.i_prefabEnemySpawn, new Vector3(x, y, z) + new Vector3(- 0.5f, - 0.5f, - 0.5f), Quaternion.identity);
                            // The spawn-point array is queried again after each placement, so
                            // later code sees every spawn created during the scan.
                            enemy_spawn_objs = GameObject.FindGameObjectsWithTag("enemy_spawn");
                        } else {
                            if (current_block == 205) {
                                placed_obj = (GameObject)Instantiate(SP.i_prefabPlayerSpawn, new Vector3(x, y, z) + new Vector3(- 0.5f, - 0.5f, - 0.5f), Quaternion.identity);
                                player_spawn_objs = GameObject.FindGameObjectsWithTag("player_spawn");
                            } else {
                                if (current_block == 204) {
                                    placed_obj = (GameObject)Instantiate(i_prefabTntGene, new Vector3(x, y, z) + new Vector3(- 0.5f, - 0.5f, - 0.5f), Quaternion.identity);
                                }
                            }
                        }
                    }
                }
            }
        }
        // The sum is checked only on a dedicated custom-multi server, or on Android when the map
        // is neither custom multi nor custom. A mismatch loads the dedicated-server menu or the
        // home menu, and the map is abandoned.
        if ((FmStatSharp.is_dedicated && FmStatSharp.is_custom_multi) || (Application.platform == RuntimePlatform.Android && !FmStatSharp.is_custom_multi && !FmStatSharp.is_custom_map)) {
            Debug.Log("valid_number : " + valid_number.ToString());
            if (GameParams.is_valid_file(FmStatManager.current_fm_file_path, valid_number)) {
                Debug.Log("This is a valid file.");
            } else {
                Debug.Log("This is a invalid file.");
                if (FmStatSharp.is_dedicated) {
                    Application.LoadLevel("menu_dedicated_server");
                } else {
                    Application.LoadLevel("menu_home");
                }
            }
        }
    }
    
    /// <summary>
    /// Runs on the remote peers named in put_real_objs. It builds the satellite at the sent
    /// position and rotation, reuses the sender's view ID so network messages reach this copy, and
    /// refreshes the cached satellite list.
    /// </summary>
    [RPC]
    public virtual void rpc_satellite(Vector3 pos, Quaternion rot, NetworkViewID view_id)
    {
        GameObject temp_satellite = (GameObject)Instantiate(SP.i_prefabSatellite, pos, rot);
        temp_satellite.GetComponent<NetworkView>().viewID = view_id;
        satellite_objs = GameObject.FindGameObjectsWithTag("satellite");
    }
    
    /// <summary>
    /// Builds a sentry gun on a remote peer with the sender's view ID. It copies the owner, stock
    /// ammo and attack power onto the gun's sentry_gun component so every copy starts with the same
    /// values.
    /// </summary>
    [RPC]
    public virtual void rpc_sentry_gun(Vector3 pos, Quaternion rot, NetworkViewID view_id, NetworkPlayer nplayer, int s_ammo, float a_power)
    {
        GameObject gun_obj = (GameObject)Instantiate(SP.i_prefabSentryGun, pos, rot);
        gun_obj.GetComponent<NetworkView>().viewID = view_id;
        sentry_gun new_gun = (sentry_gun)gun_obj.GetComponent(typeof(sentry_gun));
        new_gun.owner = nplayer;
        new_gun.stock_ammo = s_ammo;
        new_gun.attack_power = a_power;
        satellite_objs = GameObject.FindGameObjectsWithTag("satellite");
    }
    
    /// <summary>
    /// Only instantiates the belt prefab at the given pose. No view ID is set, so this copy is not
    /// linked to a NetworkView identity.
    /// </summary>
    [RPC]
    public virtual void rpc_belt(Vector3 pos, Quaternion rot)
    {
        GameObject temp_belt = (GameObject)Instantiate(SP.i_prefabBELT, pos, rot);
    }
    
    /// <summary>
    /// Tests a cube one chunk wide, centred on (bx,by,bz), against Camera.main's frustum. The
    /// planes are rebuilt on every call, and the int ternary simply turns the test result into a
    /// bool.
    /// </summary>
    public virtual bool isInViewFrustum(int bx, int by, int bz)
    {
        Plane[] planes = null;
        Camera cameraC = Camera.main;
        planes = GeometryUtility.CalculateFrustumPlanes(cameraC);
        Bounds objectBounds = new Bounds(new Vector3(bx, by, bz), new Vector3(MyField.CHUNKSZ, MyField.CHUNKSZ, MyField.CHUNKSZ));
        return ((!GeometryUtility.TestPlanesAABB(planes, objectBounds)) ? 0 : 1) != 0;
    }
    
    public static Vector3 get_player_chunk_pos()
    {
        return MyField.get_chunk_pos(player_obj.transform.position);
    }
    
    /// <summary>
    /// Returns the x/z Manhattan distance, in chunk units, from a chunk position to a chunk's
    /// global index (local index plus field index times CHUNKMAX). For a null chunk it returns
    /// 9999, which is larger than any range used here.
    /// </summary>
    public static float is_range_chunk(Vector3 from_pos, Chunk to_chunk)
    {
        float result;
        if (RuntimeServices.EqualityOperator(from_pos, null) || to_chunk == null){
            result = 9999;
        } else {
            // Example: for a player at chunk (5, _, 5), a chunk with chx 2, chz 7 in field (0,0)
            // is 3 + 2 = 5 chunks away.
            float range_number = Mathf.Abs(from_pos.x - (to_chunk.chx + to_chunk.f_x * MyField.CHUNKMAX)) + Mathf.Abs(from_pos.z - (to_chunk.chz + to_chunk.f_z * MyField.CHUNKMAX));
            result = range_number;
        }
        return result;
    }
    
    /// <summary>
    /// Picks the next chunk of one field to rebuild and marks it loaded. It returns null when the
    /// field is not loaded or no chunk has a pending update flag, and in that case it may start a
    /// map scan.
    /// </summary>
    public static Chunk findUpdatedChunk(MyField p_fld)
    {
        Chunk result;
        if (!p_fld.loaded){
            result = null;
        } else {
            float range_number = 0;
            Vector3 player_chunk_pos = get_player_chunk_pos();
            int index = 0;
            Chunk secondary_chunk = null;
            // On the very first load, the first flagged chunk within 6 chunks of the player is
            // returned at once. is_first_load is cleared only after a full pass finds none, so
            // this nearby-first pass repeats until the area near the player is built.
            if (is_first_load) {
                index = 0;
                while (index < p_fld.chunks.Length)
                {
                    range_number = is_range_chunk(player_chunk_pos, p_fld.chunks[index]);
                    if ((p_fld.chunks[index] != null && is_load_map) && p_fld.chunks[index] != null) {
                        if ((p_fld.chunks[index].needBlockUpdate || p_fld.chunks[index].needWaterUpdate) || p_fld.chunks[index].needItemUpdate) {
                            if (!(range_number > 6)) {
                                p_fld.chunks[index].loaded = true;
                                result = p_fld.chunks[index];
                                return result;
                            }
                        }
                    }
                    index++;
                }
                is_first_load = false;
            }
            index = 0;
            // In the general pass, a chunk with update_priority 0 is returned at once. Otherwise
            // the chunk with the lowest priority is kept. Because the test is a strict
            // greater-than, ties keep the earliest chunk in the array.
            while (index < p_fld.chunks.Length)
            {
                range_number = 3;
                if ((p_fld.chunks[index] != null && is_load_map) && p_fld.chunks[index] != null) {
                    if ((p_fld.chunks[index].needBlockUpdate || p_fld.chunks[index].needWaterUpdate) || p_fld.chunks[index].needItemUpdate) {
                        if (!(range_number > chunk_view_range)) {
                            if (p_fld.chunks[index].update_priority == 0) {
                                p_fld.chunks[index].loaded = true;
                                result = p_fld.chunks[index];
                                return result;
                            } else {
                                if (secondary_chunk == null || secondary_chunk.update_priority > p_fld.chunks[index].update_priority) {
                                    secondary_chunk = p_fld.chunks[index];
                                }
                            }
                        }
                    }
                }
                index++;
            }
            if (secondary_chunk != null) {
                secondary_chunk.loaded = true;
                result = secondary_chunk;
            } else {
                // A scan runs if none has ever run, or if need_scan is set and map_scan_interval
                // has passed since the last scan, and never in edit mode.
                if ((last_map_scan_time == 0 || (need_scan && passed_time > last_map_scan_time + map_scan_interval)) && !FmStatSharp.is_edit_mode) {
                    exec_map_scan();
                }
                result = null;
            }
        }
        return result;
    }
    
    /// <summary>
    /// A field is in load range when its Manhattan distance in fields from the player's field is at
    /// most 3. The result is false when the position maps to no field.
    /// </summary>
    public static bool is_load_range_fld(int p_fx, int p_fz, Vector3 p_pos)
    {
        MyField player_current_fld = MyField.getFieldWithPos(p_pos);
        return ((player_current_fld != null && Mathf.Abs(p_fx - player_current_fld.x) + Mathf.Abs(p_fz - player_current_fld.z) <= 3) ? 1 : 0) != 0;
    }
    
    /// <summary>
    /// A field is marked for unload only when it lies outside the 7×7 square around the player's
    /// field. For a player in field (5,5), field (9,5) is unloaded but (8,8) is kept, even though
    /// its Manhattan distance of 6 is beyond load range. The result is false when the position maps
    /// to no field.
    /// </summary>
    public static bool is_destroy_range_fld(int p_fx, int p_fz, Vector3 p_pos)
    {
        MyField player_current_fld = MyField.getFieldWithPos(p_pos);
        int result;
        if (player_current_fld == null){
            result = 0;
        } else {
            if (Mathf.Abs(p_fx - player_current_fld.x) <= 3 && Mathf.Abs(p_fz - player_current_fld.z) <= 3){
                result = 0;
            } else {
                result = 1;
            }
        }
        return result != 0;
    }
    
    /// <summary>
    /// Streams fields and builds chunk meshes. With is_imd false, at most one chunk is processed
    /// per call. With is_imd true, it loops until nothing is left to build, or until a network
    /// request or wait stops it.
    /// </summary>
    public static void update_chunks(bool is_imd)
    {
        while (true)
        {
            Chunk target_chunk = null;
            int fx = default(int), fz = default(int);
            MyField player_current_fld = MyField.getFieldWithPos(player_obj.transform.position);
            int search_range = 3;
            if (player_current_fld == null){
                return ;
            }
            // Searches in rings of growing Manhattan distance, 0 to 6, around the player's field,
            // clamped to the grid from 0 to FLDMAX. Nearer fields therefore load and build first.
            for (int magic_range = 0; magic_range <= search_range * 2; magic_range++)
            {
                fx = Mathf.Max(player_current_fld.x - search_range, 0);
                while (fx < Mathf.Min(player_current_fld.x + search_range + 1, MyField.FLDMAX))
                {
                    fz = Mathf.Max(player_current_fld.z - search_range, 0);
                    while (fz < Mathf.Min(player_current_fld.z + search_range + 1, MyField.FLDMAX))
                    {
                        if (Mathf.Abs(fx - player_current_fld.x) + Mathf.Abs(fz - player_current_fld.z) != magic_range){
                            fz++;
                            continue;
                        }
                        // A field that is neither loaded nor loading is sent to load_fld. Its
                        // chunks are only considered on a later pass, once loaded is set.
                        if (!MyField.flds[fx,fz].loaded && !MyField.flds[fx,fz].is_loading) {
                            Debug.Log("Disk load start : " + fx + "/" + fz);
                            MyField.load_fld(MyField.flds[fx,fz], true);
                        }
                        // A loaded field whose findUpdatedChunk returns null has need_update
                        // cleared, so later scans skip it until something sets the flag again.
                        if (MyField.flds[fx,fz].loaded && MyField.flds[fx,fz].need_update) {
                            target_chunk = findUpdatedChunk(MyField.flds[fx,fz]);
                            if (target_chunk == null) {
                                MyField.flds[fx,fz].need_update = false;
                            }
                        }
                        if (target_chunk != null){
                            break;
                        }
                        fz++;
                    }
                    if (target_chunk != null){
                        break;
                    }
                    fx++;
                }
                if (target_chunk != null){
                    break;
                }
            }
            // This pass over the whole grid does two things. It unloads at most one out-of-range
            // field per iteration (loop_break), never on the server. It also falls back to any
            // loaded field still needing updates when the ring search found no chunk.
            bool loop_break = false;
            fx = 0;
            while (fx < MyField.FLDMAX)
            {
                fz = 0;
                while (fz < MyField.FLDMAX)
                {
                    if (!loop_break && !Network.isServer && MyField.flds[fx,fz].loaded && is_destroy_range_fld(fx, fz, player_obj.transform.position)) {
                        Debug.Log("unload start : " + fx + "/" + fz);
                        MyField.unload_fld(MyField.flds[fx,fz], true);
                        loop_break = true;
                    }
                    if (target_chunk == null && MyField.flds[fx,fz].loaded && MyField.flds[fx,fz].need_update) {
                        target_chunk = findUpdatedChunk(MyField.flds[fx,fz]);
                        if (target_chunk == null) {
                            MyField.flds[fx,fz].need_update = false;
                        }
                    }
                    fz++;
                }
                fx++;
            }
            if (target_chunk != null) {
                // A network client builds only after the chunk's data is ready, unless fld_copied
                // is already set. State 0 sends request_chunk to the server, sets state 1 and
                // leaves the loop.
                if ((Network.peerType != NetworkPeerType.Disconnected && Network.isClient) && !target_chunk.fld_copied) {
                    if (target_chunk.network_stats == 0) {
                        s_networkView.RPC("request_chunk", RPCMode.Server, new object[] {Network.player, target_chunk.f_x, target_chunk.f_z, target_chunk.chx, target_chunk.chy, target_chunk.chz});
                        target_chunk.network_stats = 1;
                        break;
                    } else {
                        // State 1 returns at once, even in immediate mode, and tries again on a
                        // later call.
                        if (target_chunk.network_stats == 1) {
                            return ;
                        } else {
                            // Only state 2 goes on to mesh building. State 3 is reset to 0 so the
                            // chunk is requested again, and any other value just stops this call.
                            if (target_chunk.network_stats == 2) {
                                // nop
                            } else {
                                if (target_chunk.network_stats == 3) {
                                    target_chunk.network_stats = 0;
                                    break;
                                } else {
                                    break;
                                }
                            }
                        }
                    }
                }
                // Records whether the block mesh was rebuilt in this pass, which is used below to
                // decide whether the water rebuild waits.
                bool is_just_update = false;
                if (target_chunk.needBlockUpdate) {
                    // The holder object is created once per chunk at its world origin. For chx 2
                    // and f_x 1, x is 2 × CHUNKSZ + 1 × CHUNKMAX × CHUNKSZ.
                    if (!target_chunk.block_obj) {
                        GameObject temp_obj = (GameObject)Instantiate(SP.i_prefabMultiCube, new Vector3(target_chunk.chx * MyField.CHUNKSZ + target_chunk.f_x * (MyField.CHUNKMAX * MyField.CHUNKSZ), target_chunk.chy * MyField.CHUNKSZ, target_chunk.chz * MyField.CHUNKSZ + target_chunk.f_z * (MyField.CHUNKMAX * MyField.CHUNKSZ)), Quaternion.identity);
                        // The name holds the global chunk indices. With chx 2 and f_x 1, the x
                        // part is 2 + CHUNKMAX.
                        temp_obj.name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("chunk_", (target_chunk.chx + target_chunk.f_x * MyField.CHUNKMAX)), "_"), target_chunk.chy), "_"), (target_chunk.chz + target_chunk.f_z * MyField.CHUNKMAX));
                        target_chunk.block_obj = temp_obj;
                    }
                    // getBothBox gets the chunk's block range, from index × CHUNKSZ up to (index +
                    // 1) × CHUNKSZ on each axis. It runs before SetField reads target_chunk.blocks
                    // and lights.
                    MyField.getBothBox(target_chunk, target_chunk.chx * MyField.CHUNKSZ, target_chunk.chy * MyField.CHUNKSZ, target_chunk.chz * MyField.CHUNKSZ, (target_chunk.chx + 1) * MyField.CHUNKSZ, (target_chunk.chy + 1) * MyField.CHUNKSZ, (target_chunk.chz + 1) * MyField.CHUNKSZ);
                    ChunkMaker temp_chmk = (ChunkMaker)target_chunk.block_obj.GetComponent("ChunkMaker");
                    temp_chmk.SetField(target_chunk.blocks, target_chunk.lights, MyField.CHUNKSZ);
                    temp_chmk.objmode = 0;
                    target_chunk.needBlockUpdate = false;
                    is_just_update = true;
                }
                // The item mesh is built only when world_type is 2, but needItemUpdate is cleared
                // for every world type, so other types drop the request.
                if (target_chunk.needItemUpdate) {
                    if (FmStatSharp.world_type == 2) {
                        if (!target_chunk.item_obj) {
                            GameObject temp_obj = (GameObject)Instantiate(SP.i_prefabMultiObjCube, new Vector3(target_chunk.chx * MyField.CHUNKSZ + target_chunk.f_x * (MyField.CHUNKMAX * MyField.CHUNKSZ), target_chunk.chy * MyField.CHUNKSZ, target_chunk.chz * MyField.CHUNKSZ + target_chunk.f_z * (MyField.CHUNKMAX * MyField.CHUNKSZ)), Quaternion.identity);
                            temp_obj.name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("obj_", (target_chunk.chx + target_chunk.f_x * MyField.CHUNKMAX)), "_"), target_chunk.chy), "_"), (target_chunk.chz + target_chunk.f_z * MyField.CHUNKMAX));
                            target_chunk.item_obj = temp_obj;
                        }
                        MyField.getBothBox(target_chunk, target_chunk.chx * MyField.CHUNKSZ, target_chunk.chy * MyField.CHUNKSZ, target_chunk.chz * MyField.CHUNKSZ, (target_chunk.chx + 1) * MyField.CHUNKSZ, (target_chunk.chy + 1) * MyField.CHUNKSZ, (target_chunk.chz + 1) * MyField.CHUNKSZ);
                        ChunkMaker temp_chmk = (ChunkMaker)target_chunk.item_obj.GetComponent("ChunkMaker");
                        temp_chmk.SetField(target_chunk.blocks, target_chunk.lights, MyField.CHUNKSZ);
                        temp_chmk.objmode = 1;
                    }
                    target_chunk.needItemUpdate = false;
                }
                // If the block mesh was just rebuilt and this is not immediate mode, the water
                // rebuild waits. needWaterUpdate stays set, so the chunk is picked again on a
                // later call.
                if (target_chunk.needWaterUpdate) {
                    if (!is_just_update || is_imd) {
                        if (FmStatSharp.world_type == 2) {
                            if (!target_chunk.water_obj) {
                                GameObject temp_obj = (GameObject)Instantiate(SP.i_prefabMultiWaterCube, new Vector3(target_chunk.chx * MyField.CHUNKSZ + target_chunk.f_x * (MyField.CHUNKMAX * MyField.CHUNKSZ), target_chunk.chy * MyField.CHUNKSZ, target_chunk.chz * MyField.CHUNKSZ + target_chunk.f_z * (MyField.CHUNKMAX * MyField.CHUNKSZ)), Quaternion.identity);
                                temp_obj.name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("water_", (target_chunk.chx + target_chunk.f_x * MyField.CHUNKMAX)), "_"), target_chunk.chy), "_"), (target_chunk.chz + target_chunk.f_z * MyField.CHUNKMAX));
                                target_chunk.water_obj = temp_obj;
                            }
                            MyField.getBothBox(target_chunk, target_chunk.chx * MyField.CHUNKSZ, target_chunk.chy * MyField.CHUNKSZ, target_chunk.chz * MyField.CHUNKSZ, (target_chunk.chx + 1) * MyField.CHUNKSZ, (target_chunk.chy + 1) * MyField.CHUNKSZ, (target_chunk.chz + 1) * MyField.CHUNKSZ);
                            ChunkMaker temp_chmk = (ChunkMaker)target_chunk.water_obj.GetComponent("ChunkMaker");
                            temp_chmk.SetField(target_chunk.blocks, target_chunk.lights, MyField.CHUNKSZ);
                            temp_chmk.objmode = 2;
                        }
                        target_chunk.needWaterUpdate = false;
                    }
                }
                // Once all three flags are clear, the chunk's priority is set to 3. That keeps it
                // behind priority-0 chunks the next time it is flagged.
                if (!target_chunk.needBlockUpdate && !target_chunk.needItemUpdate && !target_chunk.needWaterUpdate) {
                    target_chunk.update_priority = 3;
                }
            } else {
                break;
            }
            // Non-immediate calls stop after one chunk, which spreads the work over several calls.
            if (!is_imd){
                return ;
            }
        }
    }
    
    /// <summary>
    /// Does nothing on a dedicated server. When networked, it shows READY, hides the button and
    /// tells the other side through send_im_ready. Offline, the game starts at once.
    /// </summary>
    public virtual void player_ready()
    {
        if (FmStatSharp.is_dedicated) {return ;}
        if (Network.peerType != NetworkPeerType.Disconnected) {
            respawn_label.SetActive(true);
            respawn_label_comp.text = "READY";
            ready_button_obj.SetActive(false);
            send_im_ready();
        } else {
            hide_ready_items();
            show_game_start_mes();
        }
    }
    
    /// <summary>
    /// Resets ready_time and hides every ready widget. It then sends ready_go to the player object,
    /// and DontRequireReceiver means no error is raised if nothing handles it.
    /// </summary>
    public virtual void hide_ready_items()
    {
        ready_time = 0;
        ready_button_obj.SetActive(false);
        ready_time_label.SetActive(false);
        respawn_label.SetActive(false);
        player_obj.SendMessage("ready_go", SendMessageOptions.DontRequireReceiver);
    }
}
