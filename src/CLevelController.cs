/*
 * Runs one level scene: it holds the player's resources, gathers the level's objects and marks
 * which ones the unit can reach, and drives the in-game menu and the end-of-level sequence. Awake
 * builds the resource lists and sets the static Instance before any Start runs. Start then adds
 * the starting resources, registers every CUniversalObject and looks up the panels that
 * isUIPanelVisible reads later. Resources come in through AddResource, AddRandomRes and
 * AddHidenResources and go out through EnoughAndConsiderPrice, and each change redraws the
 * counters and raises OnResourceCountChange. setLevelComplete freezes the objects, plays sound and
 * fireworks, and opens CLevelResult after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace game
{
    /// <summary>
    /// Implements ISerializationCallbackReceiver only to copy the inspector-set BaseResources into
    /// the static ResourceList.BaseResources after deserialization.
    /// </summary>
    public class CLevelController : MonoBehaviour, ISerializationCallbackReceiver
    {
        ///<summary> resources count change call in any case - any resource adding </summary>
        public UnityEvent OnResourceCountChange;

        public CBubble Bubble;
        /// <summary>
        /// One Text per entry of ResourceList.BaseResources, in the same order;
        /// updateResourceStrings reads slot i for base resource i, so the list needs at least that
        /// many entries.
        /// </summary>
        public List<Text> resource_text;
        public CIncomeText IncomeTextPrefrab;
        public Transform incomParent;

        /// <summary>
        /// Amounts the player holds right now: both shown resources and the hidden ones added by
        /// AddHidenResources.
        /// </summary>
        private ResourceList resource;
        /// <summary>
        /// Flat amounts added to positive income of a resource; only grows, through
        /// addBonusIncomeResource.
        /// </summary>
        private ResourceList bonus_income_resource;
        /// <summary>
        /// Percent bonuses per resource, applied before the flat bonus; only grows, through
        /// addBonusIncomeResourcePercent.
        /// </summary>
        private ResourceList bonus_income_resource_percent;
        private GameObject level_results_panel;
        private GameObject in_game_menu_panel;
        private Transform fireworks;
        /// <summary>
        /// Set once by setLevelComplete. It blocks a second end sequence and counts as an open
        /// panel in isUIPanelVisible.
        /// </summary>
        private bool is_level_complete;

        /// <summary> for serialize ScriptableObject </summary>
        public Sprite[] BaseResources;

        public AudioClip end_level_clip;
        public AudioClip end_level_sad_clip;
        private AudioSource audioSource;
        private CObjectivesController objectivesController;
        private CLevelResult levelResultPanel;
        private float firework_timer = -1f;

        /// <summary>
        /// Assigned in Awake, so other components can use it from their Start on; the last
        /// controller to wake replaces any earlier one.
        /// </summary>
        public static CLevelController Instance { get; private set; }

        /// <summary> Base resources count on this level </summary>
        public ResourceList all_level_resource { get; private set; }

        public List<CUniversalObject> objects_list { get; private set; }

        /// <summary>
        /// Running total of shown resource units received through AddResource, summed over all
        /// types; AddRandomRes does not add to it.
        /// </summary>
        public int resource_collected { get; private set; }

        /// <summary>
        /// Counts every changeStage call.
        /// </summary>
        public int buildings_built { get; private set; }

        private void Awake()
        {
            // Lists are created in Awake rather than Start so that resource calls made from other
            // components' Start methods find them ready.
            resource = new ResourceList(new int[0]);
            objects_list = new List<CUniversalObject>();

            Instance = this;

            bonus_income_resource = new ResourceList();
            bonus_income_resource_percent = new ResourceList();
            all_level_resource = new ResourceList();
            audioSource = gameObject.AddComponent<AudioSource>();

            Bubble = gameObject.GetComponent<CBubble>();
            // Searched including inactive children, so craft setup runs even when its panel starts
            // hidden.
            this.transform.GetComponentInChildren<CCraftController>(true).LevelControlAwake();
        }

        private void Start()
        {
            //prepare unit
            CUnitController.Instance.LevelStart();

            // Easy difficulty shows the no-timer top bar instead of the timer one; CLevelTiming
            // hides its own children in the same mode.
            bool easyMode = CProfileManager.CurrentProfileDifficulty == DIFFICULTY_NAMES.EASY;
            GameObject.Find("bg_top_timer").SetActive(!easyMode);
            GameObject.Find("bg_top_no_timer").SetActive(easyMode);

            // Starting resources from the level config go into the empty store, then the counters
            // are drawn once.
            resource.AddResourceList(CLevelConfig.Instance.start_resorce);
            updateResourceStrings();

            //prepare all object
            addAllObjects();

            //hide fireworks
            if (CommonIncludes.getChildGameObject(gameObject, "fireworks"))
            {
                fireworks = this.transform.Find("fireworks");
                fireworks.gameObject.SetActive(false);
            }

            if (CommonIncludes.getChildGameObject(gameObject, "level_number_text") && TextReplaceController.isInstance)
            {
                // Only the last two digits are shown, and levels above 100 get a suffix: 7 shows
                // as 7, 105 as 5(A), 1203 as 3(B).
                int index = GameController.Current_level_number;
                string index_str = (index % 100).ToString();
                if (index > 100)
                {
                    index_str += (index > 1000) ? "(B)" : "(A)";
                }
                string rebuild_text = TextReplaceController.getTextWithParameter<string>("Level", index_str);
                CommonIncludes.getChildGameObject(gameObject, "level_number_text").GetComponent<Text>().text = rebuild_text;
            }

            level_results_panel = CommonIncludes.getChildGameObject(gameObject, "level_result_panel");
            in_game_menu_panel = CommonIncludes.getChildGameObject(gameObject, "in_game_menu");
            // The guide button is shown only in collector mode.
            in_game_menu_panel.transform.Find("buttons").Find("guide_button").gameObject.SetActive(GameController.isCollectorMode);
            // Searched including inactive children, since the result panel stays hidden until the
            // level ends.
            levelResultPanel = gameObject.GetComponentsInChildren<CLevelResult>(true)[0];

            CSoundManager.SetAllSoundVolume();

            objectivesController = gameObject.GetComponent<CObjectivesController>();
        }

        void Update()
        {
            // Escape opens the pause menu only when no other panel is showing, so the menu never
            // stacks over a dialog or the result screen.
            if (Input.GetKeyDown(KeyCode.Escape) && !isUIPanelVisible())
            {
                showInGameMenu(true);
            }
        }

        /// <summary> Show pluss animation for resource </summary>
        /// <param name="resSprite">resource sprite</param>
        /// <param name="count">resource couter</param>
        /// <param name="pos">position of object, who gave resource</param>
        public void showIncomeText(Sprite resSprite, int count, Vector3 pos, bool isDoorPosition)
        {
            // Zero or negative counts spawn no popup.
            if (count <= 0)
                return;
            // Each popup is a new prefab instance under incomParent, and its show coroutine runs
            // on this controller.
            CIncomeText incom = Instantiate(IncomeTextPrefrab);
            incom.transform.SetParent(incomParent);
            StartCoroutine(incom.show(count, resSprite, pos, isDoorPosition));
        }

        /// <summary> Add free base resource in level presents </summary>
        public void AddRandomRes(Vector3 pos)
        {
            int[] arrIndexes = new int[] { 0, 1, 2, 3 };
            // The int Range upper bound is exclusive, so any of the four indexes can be picked.
            int arrInd = Random.Range(0, arrIndexes.Length);
            // Picks one of the first four base resources. The amount is 20 plus 5 times a value
            // from 0 to 5, so it is one of 20, 25, 30, 35, 40 or 45.
            Sprite res = ResourceList.BaseResources[arrIndexes[arrInd]];
            int count = Random.Range(0, 6) * 5 + 20;
            resource.AddResource(res, count);
            updateResourceStrings();
            CIncomeText incom = Instantiate(IncomeTextPrefrab);
            incom.transform.SetParent(incomParent);
            StartCoroutine(incom.show(count, res, pos, false));
        }

        /// <summary> Add and show pluss animation from door </summary>
        /// <param name="res">Added resource</param>
        public void AddResource(ResourceList res)
        {
            // The overload below uses the unit's door position whenever pos.x is NaN.
            AddResource(res, CommonIncludes.NanVector3);
        }

        /// <summary> Add and show pluss animation from pos </summary>
        /// <param name="res">Added resource</param>
        /// <param name="pos">Position of adding effect</param>
        public void AddResource(ResourceList res, Vector3 pos)
        {
            // Two passes: all amounts are stored and the counters refreshed first, and popups are
            // spawned second. Keys rejected by isNeedShow are skipped in both passes and enter the
            // store only through AddHidenResources.
            foreach (var elem in res)
            {
                if (ResourceList.isNeedShow(elem.Key))
                {
                    resource.AddResource(elem.Key, elem.Value);
                    resource_collected += elem.Value;
                }
            }

            updateResourceStrings();

            bool isDoorPosition = float.IsNaN(pos.x);
            if (isDoorPosition)
            {
                //from game door
                pos = CUnitController.Instance.door_position;
            }

            foreach (var elem in res)
            {
                if (ResourceList.isNeedShow(elem.Key))
                {
                    showIncomeText(elem.Key, elem.Value, pos, isDoorPosition);
                    // Shown resources that are not base resources are also added to the inventory
                    // UI.
                    if (!ResourceList.isBase(elem.Key))
                    {
                        CUIinventory.ChangeInventoryObject(elem.Key, elem.Value);
                    }
                }
            }
        }

        /// <summary> Add hided in present resorces </summary>
        /// <param name="res"></param>
        public void AddHidenResources(ResourceList res)
        {
            // Every entry counts toward the level total in all_level_resource, but only the
            // entries isNeedShow rejects are added to the held amounts.
            all_level_resource.AddResourceList(res);

            foreach (var elem in res)
            {
                if (!ResourceList.isNeedShow(elem.Key))
                {
                    resource.AddResource(elem.Key, elem.Value);
                }
            }
            // Raised directly, because no counter text changes here.
            OnResourceCountChange.Invoke();
        }

        private void updateResourceStrings()
        {
            for (int i = 0; i < ResourceList.BaseResources.Length; i++)
            {
                // Reads the store with each base sprite, so text slot i always mirrors
                // BaseResources[i].
                resource_text[i].text = resource[ResourceList.BaseResources[i]].ToString();
            }
            OnResourceCountChange.Invoke();
        }

        #region all_object_operation

        public void addAllObjects()
        {
            // Collects the active CUniversalObject instances once; objects created after this are
            // not in objects_list.
            objects_list.AddRange(
                FindObjectsOfType<CUniversalObject>()
            );

            //fill waypoints
            foreach (CUniversalObject _obj in objects_list)
            {
                _obj.LevelStart();
                // Each object's waypoint is marked as dangerous.
                CWaypoins.Instance.getPoint(_obj.place_pos).setDanger(true);
            }

            // change danger
            ChangeDanger(-1);
        }

        public void ChangeDanger(int place_pos = -1)
        {
            // When IsLeaf is true for the changed place, the reachable marks stay as they are.
            if (CWaypoins.Instance.IsLeaf(place_pos))
                return;

            //change danger;
            CWaypoins.Instance.MarkAllReachablePointFrom(CUnitController.Instance.place_pos);

            foreach (CUniversalObject _obj in objects_list)
            {
                int search_type = CWaypoins.Instance.getPoint(_obj.place_pos).search_type;
                _obj.SetReachableMarkActiv(search_type >= 0);
            }
        }

        public void changeStage(CUniversalObject _obj)
        {
            // Every stage change counts as one built building, and the object's name is reported
            // to the objectives.
            buildings_built++;
            objectivesController.UpdateReadyInfo(_obj.Name);
        }

        /// <summary> count level objects with name and stage </summary>
        public int getObjectCount(string _name, int _stage)
        {
            int count = 0;
            foreach (CUniversalObject obj in objects_list)
            {
                // Both name and current stage must match, so an object with the same name at
                // another stage is not counted.
                if (obj.Name == _name && obj.config.current_stage == _stage)
                    count++;
            }
            return count;
        }

        /// <summary> Return level object on place_pos </summary>
        public CUniversalObject getObjectByPlacePos(int place_pos)
        {
            // Returns the first object on that place, or null when there is none.
            return objects_list.Find((item) => item.place_pos == place_pos);
        }
        #endregion

        #region UI
        public int getInventoryObjectCount(Sprite _sprite)
        {
            // Sprites never added return 0 instead of going through the indexer.
            if (!resource.ContainsKey(_sprite))
                return 0;
            return resource[_sprite];
        }

        /// <summary>
        /// Return true if any UI panel is visible
        /// </summary>
        /// <returns></returns>
        public bool isUIPanelVisible()
        {
            bool craftWindowOpened = false;
            if (CCraftController.Instance)
            {
                craftWindowOpened = CCraftController.Instance.panel_visible;
            }
            // Uses the non-short-circuit | operator, so every check runs. A child named
            // in_game_investigation must exist under this object.
            return craftWindowOpened
                | is_level_complete
                | transform.Find("in_game_investigation").gameObject.activeSelf
                | isBaseUIPanelVisible();
        }

        public bool isBaseUIPanelVisible()
        {
            bool is_dialog_open = false;
            bool guideOpened = false;

            // The dialog component and the guide panel are optional and count as closed when
            // absent.
            if (gameObject.GetComponent<CDialog>())
            {
                is_dialog_open = gameObject.GetComponent<CDialog>().dialog_panel.activeSelf;
            }
            if (transform.Find("Guide_panel"))
            {
                guideOpened = transform.Find("Guide_panel").gameObject.activeSelf;
            }

            // level_results_panel, in_game_menu_panel and levelResultPanel are looked up in Start,
            // so this check can only be used after Start has run.
            return level_results_panel.activeSelf
                | in_game_menu_panel.activeSelf
                | is_dialog_open
                | levelResultPanel.gameObject.activeSelf
                | guideOpened;
        }

        public void showInGameMenu(bool b)
        {
            in_game_menu_panel.SetActive(b);
            CSoundManager.SetAllSoundPause(b);
            // A timeScale of 0 makes Time.deltaTime 0, which stops CLevelTiming's countdown and
            // scaled WaitForSeconds delays until the menu closes and the scale goes back to 1.
            if (b)
                Time.timeScale = 0;
            else
                Time.timeScale = 1;
        }

        #endregion

        #region level_resault

        public void setLevelComplete()
        {
            // The end sequence runs only once per level.
            if (is_level_complete)
                return;

            is_level_complete = true;

            // StopTimer stops only the medal countdown; the total play time keeps growing.
            CLevelTiming.Instance.StopTimer();
            Debug.Log("setLevelComplete");

            foreach (CUniversalObject _obj in objects_list)
            {
                // Objects are frozen and made unclickable. Every object must carry a Collider2D.
                _obj.StopAllCoroutines();
                _obj.GetComponent<Collider2D>().enabled = false;
            }

            CTutorialControl ctutor = FindObjectOfType<CTutorialControl>();
            if (ctutor)
                ctutor.gameObject.SetActive(false);

            InGameDialog in_game_dialog = gameObject.GetComponent<InGameDialog>();
            if (in_game_dialog)
            {
                in_game_dialog.StartInGameDialog();
            }

            // make level complete action - dance.
            bool was_has_fail = CUnitController.Instance.endLevelDance();

            CLevelConfig.Instance.EndLevelEvent.Invoke();

            //start sound
            if (was_has_fail)
            {
                // The sad clip plays when endLevelDance reports a failure.
                CSoundManager.StartSound(this, audioSource, end_level_sad_clip);
            }
            else
            {
                CSoundManager.StartSound(this, audioSource, end_level_clip);
            }

            Bubble.hideBubble();

            // With fireworks, the result panel waits 3 seconds so they can play, and the Happy
            // child is hidden after a failure. Without fireworks, the panel opens after 0.1
            // seconds.
            if (fireworks)
            {
                //start fireworks
                StartCoroutine(showLevelResultPanel(3f));
                if (was_has_fail)
                    fireworks.Find("Happy").gameObject.SetActive(false);
                fireworks.gameObject.SetActive(true);
            }
            else
            {
                StartCoroutine(showLevelResultPanel(0.1f));
            }
        }

        private IEnumerator showLevelResultPanel(float time)
        {
            // WaitForSeconds runs on scaled time, so the delay does not advance while timeScale is
            // 0.
            if (time > 0)
                yield return new WaitForSeconds(time);
            levelResultPanel.show();
            yield break;
        }

        #endregion

        /// <summary> If curent resources have enough resource to pay need </summary>
        public bool EnoughResources(ResourceList need)
        {
            return resource >= need;
        }

        /// <summary> If curent resources have enough resource to pay need for one sprite type</summary>
        public bool EnoughResource(Sprite sprite, int count)
        {
            // A sprite that was never added counts as not enough, even when count is 0 or less.
            if (!resource.ContainsKey(sprite))
                return false;
            return resource[sprite] >= count;
        }

        /// <summary> If curent resources have enough resource to pay need / and sub this resource </summary>
        public bool EnoughAndConsiderPrice(ResourceList need)
        {
            // Nothing is removed unless the whole need is covered, so a purchase is all or
            // nothing.
            bool result = EnoughResources(need);
            if (!result)
                return result;

            resource.RemResourceList(need);

            foreach (var elem in need)
            {
                // Only shown resources that are not base resources are taken out of the inventory
                // UI, which mirrors AddResource.
                if (ResourceList.isNeedShow(elem.Key) && !ResourceList.isBase(elem.Key))
                {
                    CUIinventory.ChangeInventoryObject(elem.Key, -elem.Value);
                }
            }
            updateResourceStrings();
            return result;
        }

        public ResourceList UseAllIncomeResourcesBonus(ResourceList incom)
        {
            if (incom == null)
                return incom;

            ResourceList _new = incom.Copy();

            foreach (var elem in bonus_income_resource_percent.Keys)
            {
                if (_new.ContainsKey(elem))
                {
                    // The percent bonus uses integer division and comes first: 30 with a 50
                    // percent bonus gives 30*150/100 = 45, and a flat bonus of 5 then gives 50.
                    // Flat bonuses apply only to positive amounts.
                    _new[elem] = (_new[elem] * (bonus_income_resource_percent[elem] + 100)) / 100;
                }
            }
            foreach (var elem in bonus_income_resource.Keys)
            {
                if (_new.ContainsKey(elem) && _new[elem] > 0)
                {
                    _new[elem] = _new[elem] + bonus_income_resource[elem];
                }
            }
            return _new;
        }

        public int UseAllIncomeResourcesBonus(Sprite res, int count)
        {
            if (res == null)
                return count;

            // Same formula for one sprite, but the flat bonus is added even to a zero count: 10
            // with 20 percent and +3 gives 10*120/100+3 = 15. A null sprite returns the count
            // unchanged.
            return (count * (bonus_income_resource_percent[res] + 100)) / 100 + bonus_income_resource[res];
        }

        public void addBonusIncomeResource(Sprite sprite, int count)
        {
            // Repeated calls add up.
            bonus_income_resource.AddResource(sprite, count);
        }

        public void addBonusIncomeResourcePercent(Sprite sprite, int count)
        {
            // Adds percent points; repeated calls add up, so 10 and 15 give 25 percent.
            bonus_income_resource_percent.AddResource(sprite, count);
        }

        public void OnBeforeSerialize() { }

        public void OnAfterDeserialize()
        {
            // Publishes the inspector array to the static list, whose order decides which sprite
            // AddRandomRes picks and which text slot shows which resource.
            ResourceList.BaseResources = this.BaseResources;
        }

        public void showSimplePanel(string scene_name)
        {
            // Menu buttons are disabled while the confirmation panel is open.
            SetButtonsInteractible(false);
            GameObject panel = CommonIncludes.getChildGameObject(in_game_menu_panel, "simple_panel");
            CommonIncludes.getChildGameObject(panel, "title").GetComponent<Text>().text = TextReplaceController.getTextByKey(scene_name + "_title");
            panel.SetActive(true);
            Button.ButtonClickedEvent bt = CommonIncludes.getChildGameObject(panel, "yes_button").GetComponent<Button>().onClick;
            // Old listeners are cleared first, so the yes button goes only to the latest requested
            // scene.
            bt.RemoveAllListeners();
            bt.AddListener(() => moveToScene(scene_name));
        }

        public void SetButtonsInteractible(bool isOn)
        {
            foreach (var btn in in_game_menu_panel.transform.Find("buttons").GetComponentsInChildren<Button>())
            {
                btn.interactable = isOn;
            }
        }

        public void moveToScene(string button_name)
        {
            // Sets AfterCartooneScene to MapScene before every move.
            CProfileManager.SetString("AfterCartooneScene", "MapScene");

            // continue_button plays the level's next cartoon when one is set and otherwise goes to
            // the map. Restart reloads the active scene, and any other value is used as a scene
            // name.
            if (button_name == "continue_button")
            {
                // start next cartoon if it exist
                if (CLevelConfig.Instance.next_cartoon != string.Empty)
                {
                    CSceneManager.Instance.moveToScene(CLevelConfig.Instance.next_cartoon, false);
                }
                else
                {
                    CSceneManager.Instance.moveToScene("MapScene", false);
                }
            }
            else if (button_name == "Restart")
            {
                CSceneManager.Instance.moveToScene(SceneManager.GetActiveScene().name, false);
            }
            else
            {
                CSceneManager.Instance.moveToScene(button_name, false);
            }
        }

        public void showDanger(int dangerPoint)
        {
            // A negative point means no danger; otherwise only the first object on that place
            // starts its alarm.
            if (dangerPoint < 0)
                return;
            foreach (var elem in objects_list)
            {
                if (elem.place_pos != dangerPoint)
                    continue;
                elem.StartAlarm();
                break;
            }
        }

    }
}
