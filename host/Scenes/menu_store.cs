// Scene menu_store (the shop): the ShopController object with the billing side (hf_purchase_controller) and the way back
// (hf_menu_controller), the carousel (a clipped panel holding the item grid), the shop item template, the weapon window with
// its upgrade buttons, the part tabs and action buttons, the gem labels, the gem-pack window and the character model.
using UnityEngine;

public static partial class Scenes
{
    [Scene("menu_store")]
    static void MenuStore()
    {
        var materials = new GameObject("material_manager").AddComponent<flexi_material_manager>();
        materials.chara_skins = new Material[4];
        for (int i = 0; i < materials.chara_skins.Length; i++) materials.chara_skins[i] = new Material { name = "chara_skin_" + i };

        Transform root = new GameObject("UI Root").AddComponent<UIRoot>().transform;
        GameObject camera = StoreUi("Camera", root);
        camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();

        // Each finds the other in Awake, so both exist before their scripts are added.
        GameObject shop = StoreUi("ShopController", root);
        GameObject win = StoreUi("weapon_win", root);

        // The carousel: the panel is scrolled so that the chosen entry sits at world x 0.
        GameObject panel = StoreUi("item_panel", root);
        panel.AddComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 1000f, 300f);
        GameObject grid = StoreUi("item_grid", panel.transform);
        grid.AddComponent<UIGrid>();

        GameObject item = new GameObject("shop_item");
        item.SetActive(false);
        item.tag = "Item";
        var entry = item.AddComponent<shop_item>();
        entry.name_obj = StoreLabel("label_name", item.transform).gameObject;
        entry.price_obj = StoreLabel("label_price", item.transform).gameObject;
        entry.equip_obj = StoreLabel("label_equip", item.transform).gameObject;
        entry.sprite_obj = StoreUi("sprite_icon", item.transform);
        entry.sprite_obj.AddComponent<UISprite>();
        entry.texture_obj = StoreUi("texture_icon", item.transform);
        entry.texture_obj.AddComponent<UITexture>();
        item.AddComponent<AudioSource>();
        var sounds = item.AddComponent<hf_menu_audio>();
        sounds.se_alert = new AudioClip { name = "se_alert" };
        sounds.se_purchase = new AudioClip { name = "se_purchase" };

        var controller = shop.AddComponent<ShopController>();
        controller.item_grid_obj = grid;
        controller.item_prefab = item;
        controller.obj_models_obj = StoreUi("obj_models", root);
        controller.gems_label_obj = StoreUi("label_gems", root);
        controller.gems_label_obj.AddComponent<UnityEngine.UI.Text>();
        controller.achievement_message_label = StoreLabel("achievement_message", root);
        controller.achievement_message_obj = controller.achievement_message_label.gameObject;
        controller.head_button_obj = StoreButton("shop_btn_head", root, shop, "select_head");
        StoreButton("shop_btn_body", root, shop, "select_body");
        StoreButton("shop_btn_foot", root, shop, "select_foot");
        controller.weapon_button_obj = StoreButton("shop_btn_weapon", root, shop, "select_weapon1");
        StoreButton("shop_btn_weapon2", root, shop, "select_weapon2");
        StoreButton("shop_btn_buy", root, shop, "push_buy_button");
        StoreButton("shop_btn_equip", root, shop, "push_equip_button");
        StoreButton("shop_btn_purchase", root, shop, "push_purchase_button");
        // Clicked by an item bought with too few gems; no script of the first commit answers that click.
        StoreUi("shop_btn_buyCash", root);
        shop.AddComponent<hf_menu_controller>();
        StoreButton("shop_btn_back", root, shop, "back_from_store");

        GameObject chara = new GameObject("chara_skin");
        controller.chara_skin_obj = chara;
        chara.AddComponent<CharaMeshManager>();
        foreach (string part in new[] { "head", "body", "arm_l", "arm_r", "leg_l", "leg_r" })
            StoreUi(part, chara.transform).AddComponent<MeshRenderer>();

        var purchase = shop.AddComponent<hf_purchase_controller>();
        purchase.camera_obj = camera;
        purchase.blackTexture = new Texture2D { name = "black" };
        GameObject cash = StoreUi("cash_win", root);
        StoreLabel("label_cash_buy_coin", cash.transform);
        purchase.price_free_label_obj = StoreLabel("price_free", cash.transform).gameObject;
        purchase.price_3000_label_obj = StoreLabel("price_3000", StoreButton("shop_btn_add_15000_g", cash.transform, shop, "push_purchase_add_15000_g").transform).gameObject;
        purchase.price_5500_label_obj = StoreLabel("price_5500", StoreButton("shop_btn_add_31500_g", cash.transform, shop, "push_purchase_add_31500_g").transform).gameObject;
        purchase.price_11500_label_obj = StoreLabel("price_11500", StoreButton("shop_btn_add_49500_g", cash.transform, shop, "push_purchase_add_49500_g").transform).gameObject;
        purchase.price_25000_label_obj = StoreLabel("price_25000", StoreButton("shop_btn_add_90000_g", cash.transform, shop, "push_purchase_add_90000_g").transform).gameObject;
        purchase.price_90000_label_obj = StoreLabel("price_90000", StoreButton("shop_btn_add_200000_g", cash.transform, shop, "push_purchase_add_200000_g").transform).gameObject;

        // The weapon window: captions, values, upgrade steps, and per stat an upgrade button holding its cost.
        var w = win.AddComponent<flexi_weapon_win>();
        Transform wt = win.transform;
        w.weapon_name_label = StoreLabel("label_weapon_name", wt).gameObject;
        w.damage_label_obj = StoreLabel("label_damage", wt, "Damage").gameObject;
        w.fire_rate_label_obj = StoreLabel("label_fire_rate", wt, "Fire rate").gameObject;
        w.mag_size_label_obj = StoreLabel("label_mag_size", wt, "Mag size").gameObject;
        w.mags_label_obj = StoreLabel("label_mags", wt, "Mags").gameObject;
        w.damage_num_obj = StoreLabel("num_damage", wt).gameObject;
        w.fire_late_num_obj = StoreLabel("num_fire_rate", wt).gameObject;
        w.mag_size_num_obj = StoreLabel("num_mag_size", wt).gameObject;
        w.mags_num_obj = StoreLabel("num_mags", wt).gameObject;
        w.damage_upd_num_obj = StoreLabel("upd_damage", wt).gameObject;
        w.mag_size_upd_num_obj = StoreLabel("upd_mag_size", wt).gameObject;
        w.mags_upd_num_obj = StoreLabel("upd_mags", wt).gameObject;
        w.damage_cost_obj = StoreLabel("cost_damage", StoreButton("btn_upgrade_damage", wt, win, "buy_damage").transform).gameObject;
        w.mag_size_cost_obj = StoreLabel("cost_mag_size", StoreButton("btn_upgrade_mag_size", wt, win, "buy_mag_size").transform).gameObject;
        w.mags_cost_obj = StoreLabel("cost_mags", StoreButton("btn_upgrade_mags", wt, win, "buy_mags").transform).gameObject;
    }

    static GameObject StoreUi(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    static UILabel StoreLabel(string name, Transform parent, string text = "")
    {
        var label = StoreUi(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    static GameObject StoreButton(string name, Transform parent, GameObject target, string function)
    {
        var button = StoreUi(name, parent).AddComponent<UIButtonMessage>();
        button.target = target;
        button.functionName = function;
        return button.gameObject;
    }
}
