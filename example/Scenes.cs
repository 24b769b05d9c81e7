// The host's part, not the game's: Unity would load these scenes from scene files, which are not
// written; here the engine stand-in asks Build to make a scene's objects by its name.
using System;
using System.Collections.Generic;
using game;
using UnityEngine;
using UnityEngine.UI;

namespace example
{
    /// <summary>
    /// Builds each scene's objects in code. Item and Hidden are made anew on every level build, so
    /// they hold the sprites of the level built last.
    /// </summary>
    public static class Scenes
    {
        /// <summary> The level's inventory item and its hidden resource </summary>
        public static Sprite Item, Hidden;

        /// <summary>
        /// Picks the scene by name. "LevelN" builds level N, so "Level105" builds number 105.
        /// "MapScene" builds nothing. Any other name, or "Level" with no number after it, throws.
        /// </summary>
        public static void Build(string name)
        {
            if (name == "LogoScene")
            {
                GameObject logo = Obj("logo", null);
                // CLogoScene is handed, as mainImage, the Image on its own object.
                logo.AddComponent<CLogoScene>().mainImage = logo.AddComponent<Image>();
            }
            else if (name == "LoadingScene")
                Loading();
            else if (name == "MainMenuScene")
                Add<Image>("logo", null).gameObject.AddComponent<CLogoChange>();
            else if (name.StartsWith("Level") && int.TryParse(name.Substring(5), out int number))
                Level(number);
            else if (name != "MapScene")
                throw new ArgumentException("No scene " + name);
        }

        /// <summary>
        /// Makes a named object under parent, or at the root when parent is null. Passing active as
        /// false leaves it hidden, and a hidden parent hides everything below it too.
        /// </summary>
        private static GameObject Obj(string name, GameObject parent, bool active = true)
        {
            GameObject g = new GameObject(name);
            g.transform.SetParent(parent?.transform);
            g.SetActive(active);
            return g;
        }

        /// <summary>
        /// Obj plus one component of type T on the new object.
        /// </summary>
        private static T Add<T>(string name, GameObject parent, bool active = true) where T : Component, new()
        {
            return Obj(name, parent, active).AddComponent<T>();
        }

        /// <summary> A blank placeholder for the art </summary>
        private static Sprite Art(string name)
        {
            // A 64 by 64 texture used whole, pivot at its centre, at 100 pixels per unit, so each
            // sprite is 0.64 units wide.
            Sprite sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f), 100);
            sprite.name = name;
            return sprite;
        }

        private static void Loading()
        {
            GameObject screen = Obj("loading", null);
            // TextReplaceController is added before CLoadingScene, so its Awake, which loads the
            // string table, runs first when components wake in the order they were added.
            screen.AddComponent<TextReplaceController>();
            CLoadingScene loading = screen.AddComponent<CLoadingScene>();
            loading.Photo = Add<Image>("Photo", screen);
            loading.Name = Add<Text>("Name", screen);
            loading.QuoteText = Add<Text>("QuoteText", screen);
            loading.progress = Add<Image>("progress", screen);
            loading.NpcImages.Add(Art("npc_farmer"));
            loading.NpcImages.Add(Art("npc_miner"));
        }

        private static void Level(int number)
        {
            // stands in for the map, which sets the level it starts
            GameController.Current_level_number = number;
            // The four base resources. BaseResources, the resource texts and the starting counts
            // below all follow this order.
            Sprite[] bases = { Art("food"), Art("wood"), Art("stone"), Art("gold") };
            Item = Art("axe");
            // The "hiden_" prefix makes ResourceList.isNeedShow return false for this sprite.
            Hidden = Art("hiden_key");

            GameObject level = Obj("level", null);
            CLevelController controller = level.AddComponent<CLevelController>();
            controller.BaseResources = bases;
            controller.end_level_clip = new AudioClip { name = "end_level" };
            controller.end_level_sad_clip = new AudioClip { name = "end_level_sad" };
            level.AddComponent<CBubble>().bubble = Obj("bubble", level);
            CObjectivesController objectives = level.AddComponent<CObjectivesController>();
            // The dialog panel starts hidden. InGameDialog.StartInGameDialog reaches it through
            // the CDialog on this same object and shows it.
            level.AddComponent<CDialog>().dialog_panel = Obj("dialog_panel", level, false);
            level.AddComponent<InGameDialog>();
            // The craft panel starts hidden, as CCraftController.LevelControlAwake allows for.
            Add<CCraftController>("craft", level, false);
            Obj("Happy", Obj("fireworks", level));
            Add<Text>("level_number_text", level);

            // The result panel starts hidden, and so do its title and time texts and its medal1 to
            // medal3 children.
            CLevelResult result = Add<CLevelResult>("level_result_panel", level, false);
            result.title = Add<Text>("title", result.gameObject);
            result.time_text = Add<Text>("time_text", result.gameObject);
            Add<Text>("congrats_text", result.gameObject);
            GameObject medals = Obj("medals", result.gameObject);
            for (int i = 1; i <= 3; i++)
                Obj("medal" + i, medals);

            GameObject menu = Obj("in_game_menu", level, false);
            GameObject buttons = Obj("buttons", menu);
            foreach (string button in new[] { "guide_button", "continue_button", "Restart" })
                Add<Button>(button, buttons);
            GameObject simple = Obj("simple_panel", menu, false);
            Add<Text>("title", simple);
            Add<Button>("yes_button", simple);
            Obj("in_game_investigation", level, false);
            controller.incomParent = Obj("income", level).transform;
            controller.resource_text = new List<Text>();
            // Adds one Text per base resource, named food_text, wood_text, stone_text and
            // gold_text, in base order.
            foreach (Sprite sprite in bases)
                controller.resource_text.Add(Add<Text>(sprite.name + "_text", level));
            // There are two objectives, one house and one well at stage 1.
            // CObjectivesController.UpdateReadyInfo completes the level once getObjectCount
            // reaches 1 for both.
            objectives.objectives.Add(new CObjective { name = "house", stage = 1, count = 1, text = Add<Text>("house_goal", level) });
            objectives.objectives.Add(new CObjective { name = "well", stage = 1, count = 1, text = Add<Text>("well_goal", level) });

            Obj("bg_top_timer", null);
            Obj("bg_top_no_timer", null);
            CLevelTiming timing = Add<CLevelTiming>("timer", null);
            // by medal - 1: bronze, silver, gold
            timing.medalImages = new[] { Add<Image>("bronze", timing.gameObject), Add<Image>("silver", timing.gameObject), Add<Image>("gold", timing.gameObject) };
            // Three empty slots, since no Animator is made for the medals.
            timing.medalAnimator = new Animator[3];
            timing.freezeImage = Add<Image>("freeze", timing.gameObject);
            // Alpha 0, so the freeze image starts fully transparent.
            timing.freezeImage.color = new Color(1, 1, 1, 0);
            timing.snowParticle = Add<ParticleSystem>("snow", timing.gameObject);
            timing.Timeout = new AudioClip { name = "Timeout" };

            CLevelConfig config = Add<CLevelConfig>("config", null);
            config.Gold_time = 30f;
            // The level starts with 50 food, 30 wood, 20 stone and 10 gold.
            config.start_resorce = new ResourceList { { bases[0], 50 }, { bases[1], 30 }, { bases[2], 20 }, { bases[3], 10 } };
            Add<CInGameAwards>("awards", null);
            CUIinventory inventory = Add<CUIinventory>("inventory", null);
            for (int i = 0; i < 2; i++)
            {
                inventory.slots.Add(Add<Image>("slot" + i, inventory.gameObject));
                // Each slot's count Text is a child of the slot.
                // CUIinventory.ChangeInventoryObject finds it there with GetComponentInChildren.
                Add<Text>("slot" + i + "_count", inventory.slots[i].gameObject);
            }

            CUnitController unit = Add<CUnitController>("unit", null);
            // The Animator starts disabled until CUnitController.endLevelDance enables it.
            unit.gameObject.AddComponent<Animator>().enabled = false;
            unit.door_position = new Vector3(0, -1, 0);

            // 0 - 1 - 2 - 3, and 1 - 4; the unit stands on 0, the house on 2, the mine behind it on 3, the well on 4
            GameObject waypoints = Obj("waypoints", null);
            waypoints.AddComponent<CWaypoins>();
            // Neighbour lists by point index. Each link is listed at both ends, so point 1 lists
            // 0, 2 and 4, and each of those lists 1.
            int[][] links = { new[] { 1 }, new[] { 0, 2, 4 }, new[] { 1, 3 }, new[] { 2 }, new[] { 1 } };
            for (int i = 0; i < links.Length; i++)
            {
                CWaypoint point = Add<CWaypoint>("point" + i, waypoints);
                point.neighbours = links[i];
                // Point i sits at x = i. The points are children in index order, which
                // CWaypoins.Awake keeps when it gathers them, so getPoint(i) returns point i.
                point.transform.position = new Vector3(i, 0, 0);
            }
            string[] names = { "house", "mine", "well" };
            for (int i = 0; i < names.Length; i++)
            {
                CUniversalObject obj = Add<CUniversalObject>(names[i], null);
                obj.Name = names[i];
                // With place_pos at i + 2, each object's LevelStart moves it to x = i + 2.
                obj.place_pos = i + 2;
                obj.gameObject.AddComponent<Collider2D>();
                // Both marks are direct children, because CUniversalObject looks them up with
                // transform.Find.
                Obj("reachable_mark", obj.gameObject, false);
                Obj("alarm", obj.gameObject, false);
            }

            // This hidden object is kept by the controller as a template. Its count Text and icon
            // Image are what CIncomeText.show fills in.
            CIncomeText income = Add<CIncomeText>("income_text", null, false);
            Add<Text>("count", income.gameObject);
            Add<Image>("icon", income.gameObject);
            controller.IncomeTextPrefrab = income;
            // Adds a TextReplaceController to the level scene as well, so the level's text table
            // gets loaded.
            Add<TextReplaceController>("strings", null);
        }
    }
}
