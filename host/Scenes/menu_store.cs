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

        GameObject root = new GameObject("UI Root");
        root.AddComponent<UIRoot>();
        GameObject camera = Child("Camera", root);
        camera.AddComponent<UICamera>();

        // Each finds the other in Awake, so both exist before their scripts are added.
        GameObject shop = Child("ShopController", root);
        GameObject win = Child("weapon_win", root);

        // The carousel: the panel is scrolled so that the chosen entry sits at world x 0.
        GameObject panel = Child("item_panel", root);
        panel.AddComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 1000f, 300f);
        GameObject grid = Child("item_grid", panel);
        grid.AddComponent<UIGrid>();

        GameObject item = new GameObject("shop_item");
        item.SetActive(false);
        item.tag = "Item";
        var entry = item.AddComponent<shop_item>();
        entry.name_obj = Label("label_name", item);
        entry.price_obj = Label("label_price", item);
        entry.equip_obj = Label("label_equip", item);
        entry.sprite_obj = Child("sprite_icon", item);
        entry.sprite_obj.AddComponent<UISprite>();
        entry.texture_obj = Child("texture_icon", item);
        entry.texture_obj.AddComponent<UITexture>();
        item.AddComponent<AudioSource>();
        var sounds = item.AddComponent<hf_menu_audio>();
        sounds.se_alert = new AudioClip { name = "se_alert" };
        sounds.se_purchase = new AudioClip { name = "se_purchase" };

        var controller = shop.AddComponent<ShopController>();
        controller.item_grid_obj = grid;
        controller.item_prefab = item;
        controller.obj_models_obj = Child("obj_models", root);
        controller.gems_label_obj = Child("label_gems", root);
        controller.gems_label_obj.AddComponent<UnityEngine.UI.Text>();
        controller.achievement_message_obj = Label("achievement_message", root);
        controller.achievement_message_label = controller.achievement_message_obj.GetComponent<UILabel>();
        controller.head_button_obj = Button("shop_btn_head", root, shop, "select_head");
        Button("shop_btn_body", root, shop, "select_body");
        Button("shop_btn_foot", root, shop, "select_foot");
        controller.weapon_button_obj = Button("shop_btn_weapon", root, shop, "select_weapon1");
        // The two part tabs that ShopController turns on and off.
        foreach (GameObject tab in new[] { controller.head_button_obj, controller.weapon_button_obj })
        {
            tab.AddComponent<UISprite>();
            tab.AddComponent<shop_part_button>();
        }
        Button("shop_btn_weapon2", root, shop, "select_weapon2");
        Button("shop_btn_buy", root, shop, "push_buy_button");
        Button("shop_btn_equip", root, shop, "push_equip_button");
        Button("shop_btn_purchase", root, shop, "push_purchase_button");
        shop.AddComponent<hf_menu_controller>();
        Button("shop_btn_back", root, shop, "back_from_store");

        GameObject chara = new GameObject("chara_skin");
        controller.chara_skin_obj = chara;
        chara.AddComponent<CharaMeshManager>();
        foreach (string part in new[] { "head", "body", "arm_l", "arm_r", "leg_l", "leg_r" })
            Child(part, chara).AddComponent<MeshRenderer>();

        var purchase = shop.AddComponent<hf_purchase_controller>();
        purchase.camera_obj = camera;
        purchase.blackTexture = new Texture2D { name = "black" };
        Label("label_cash_buy_coin", root); // ShopController.Start finds it, so it is not in the hidden window
        GameObject cash = Child("cash_win", root);
        // Opens the gem-pack window; an item bought with too few gems clicks it too.
        Child("shop_btn_buyCash", root).AddComponent<UIButtonActivate>().target = cash;
        purchase.price_free_label_obj = Label("price_free", cash);
        purchase.price_3000_label_obj = Label("price_3000", Button("shop_btn_add_15000_g", cash, shop, "push_purchase_add_15000_g"));
        purchase.price_5500_label_obj = Label("price_5500", Button("shop_btn_add_31500_g", cash, shop, "push_purchase_add_31500_g"));
        purchase.price_11500_label_obj = Label("price_11500", Button("shop_btn_add_49500_g", cash, shop, "push_purchase_add_49500_g"));
        purchase.price_25000_label_obj = Label("price_25000", Button("shop_btn_add_90000_g", cash, shop, "push_purchase_add_90000_g"));
        purchase.price_90000_label_obj = Label("price_90000", Button("shop_btn_add_200000_g", cash, shop, "push_purchase_add_200000_g"));
        cash.SetActive(false);

        // The weapon window: captions, values, upgrade steps, and per stat an upgrade button holding its cost.
        var w = win.AddComponent<flexi_weapon_win>();
        w.weapon_name_label = Label("label_weapon_name", win);
        w.damage_label_obj = Label("label_damage", win, "Damage");
        w.fire_rate_label_obj = Label("label_fire_rate", win, "Fire rate");
        w.mag_size_label_obj = Label("label_mag_size", win, "Mag size");
        w.mags_label_obj = Label("label_mags", win, "Mags");
        w.damage_num_obj = Label("num_damage", win);
        w.fire_late_num_obj = Label("num_fire_rate", win);
        w.mag_size_num_obj = Label("num_mag_size", win);
        w.mags_num_obj = Label("num_mags", win);
        w.damage_upd_num_obj = Label("upd_damage", win);
        w.mag_size_upd_num_obj = Label("upd_mag_size", win);
        w.mags_upd_num_obj = Label("upd_mags", win);
        w.damage_cost_obj = Label("cost_damage", Button("btn_upgrade_damage", win, win, "buy_damage"));
        w.mag_size_cost_obj = Label("cost_mag_size", Button("btn_upgrade_mag_size", win, win, "buy_mag_size"));
        w.mags_cost_obj = Label("cost_mags", Button("btn_upgrade_mags", win, win, "buy_mags"));
    }
}
