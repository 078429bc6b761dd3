/*
 * Runs the in-game point-and-click interface as a scene-wide singleton. Clicks on scene objects
 * and inventory items either open a positioned action menu or, while an inventory item is
 * selected, send a USEON action to engine.Instance.checkAction. The inventory is a 20-slot array
 * of instantiated item objects, packed from index 0. arrangeInterfaceObjects shows a window of
 * seven of them starting at currentInventoryOffset, which the scroll wheel and the up/down buttons
 * move in steps of seven. Task start and finish events are queued as tagged strings and shown one
 * at a time by a self-rescheduling five-second timer. Short Invoke timers clear flags such as
 * falseClickCheck and hidingMsgWindow, so clickTaken swallows a click that arrives right after a
 * window closes.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// клиентский интерфейс игры
/// </summary>
public class game_interface : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it must not be used before this component has woken.
    /// hideActionInterface also writes through it rather than through this.
    /// </summary>
    public static game_interface Instance;
        
    /// <summary>
    /// Moved next to the clicked object when opened, and parked at (0, -300) by hideActionInterface
    /// when closed.
    /// </summary>
    public GameObject actionInterface;
    public GameObject actionInterface_objectName;

    /// <summary>
    /// hideSubtitles parks it by moving it to y = -100 while keeping its x.
    /// </summary>
    public GameObject subtitles;

    /// <summary>
    /// Set when the action menu opens or an action button is pressed. For scene objects,
    /// free_interface clears it one second later.
    /// </summary>
    public bool isActionPerformed;
    public bool isCharMakingAction;
    public bool isInterfaceOpened;
    /// <summary>
    /// While true, the next click on a scene object or on another inventory item becomes a USEON
    /// action instead of opening the action menu.
    /// </summary>
    public bool inventoryObjectSelected;

    /// <summary>
    /// The most recently clicked object. hideActionInterface reads it to decide whether a
    /// LOOK/USE/TALK goes to a scene object or an inventory object.
    /// </summary>
    public GameObject currentObject;
    /// <summary>
    /// The inventory item chosen for use. A second click on an item with the same GameObject name
    /// opens the action menu for it instead of combining.
    /// </summary>
    public GameObject currentInventoryActiveObject;
    
    /// <summary>
    /// refreshResolution scales it down on wide screens. arrangeInterfaceObjects sets it to unit
    /// scale while placing items and then puts the old scale back.
    /// </summary>
    public GameObject screenShiftObject;   

    /// <summary>
    /// Holds "LOOK", "USE", "TALK", "USEON" or empty, and is passed to engine.Instance.checkAction
    /// as the verb.
    /// </summary>
    public string currentAction;
    /// <summary>
    /// While true, clickTaken turns every click into a request for the next subtitle phrase.
    /// </summary>
    public bool textOnScreen;
    /// <summary>
    /// Held true for 0.1 s after hideSubtitles, so the click that closed the subtitles is not taken
    /// again as a scene click.
    /// </summary>
    public bool falseClickCheck;

    private string currentTextOnScreen;

    public GameObject itemTaken;
    public GameObject mark_item;
    public GameObject mark_item_on_use;
    /// <summary>
    /// Highlight placed over the selected inventory item. It is moved to x = -100 whenever nothing
    /// is selected or the inventory is relaid.
    /// </summary>
    public GameObject inventory_item_active;

    public GameObject tips_button;

    // language setup
    public string selectedLanguage = "EN";

    /// <summary>
    /// Live item instances, kept packed from index 0 by removeItemFromInventory.
    /// getInventoryEmptySlotNumber only hands out indices 0 to 18, so adds and restores never fill
    /// index 19.
    /// </summary>
    public GameObject[] inventory = new GameObject[20];
    /// <summary>
    /// Item templates, matched by GameObject name against the id passed to addItemToInventory and
    /// restoreAllInventoryObjects.
    /// </summary>
    public GameObject[] inventoryItems = new GameObject[20];

    /// <summary>
    /// Slot filled by the latest add. showItemInInventory animates exactly this slot, so it has to
    /// follow the matching addItemToInventory.
    /// </summary>
    public int emptySlotNumber;
    /// <summary>
    /// Index of the first of the seven visible slots. The code here only ever sets it to 0, adds or
    /// subtracts 7, or wraps it to a multiple of 7.
    /// </summary>
    public int currentInventoryOffset;

    public GameObject inventoryObject;

    /// <summary>
    /// While true, clickTaken reports every click as consumed.
    /// </summary>
    public bool mouseScriptBlocked;

    public GameObject onMouseName;

    public bool markedObjects;

    public GameObject achivementBlock;

    /// <summary>
    /// Cycles through 1 and 2 on successive tips. On the third call it resets to 0 and plays the
    /// daily tip instead of a story tip.
    /// </summary>
    public int tipsGroupCounter;

    public GameObject selectedInvItem;

    public GameObject loadingText;

    /// <summary>
    /// Camera pixel width divided by height, set in refreshResolution. Below 1.4 the action menu is
    /// clamped to a narrower x range and the task banner uses its small animation.
    /// </summary>
    public float asp;

    public GameObject blackIn;

    /// <summary>
    /// Active task numbers. A null or empty entry marks a free slot, and setNewTask fills the
    /// lowest free one.
    /// </summary>
    public string[] tasks = new string[25];

    /// <summary>
    /// Pending banner texts tagged ":begin: ", ":begin_flashback: " or ":complete: ". New ones go
    /// into the lowest free slot and messagesTimer shows the lowest filled slot, so the order
    /// follows slot index rather than strict arrival.
    /// </summary>
    private string[] messages = new string[10];

    /// <summary>
    /// True during the one-second fly-in started by showItemInInventory. While it holds, the pause
    /// button is ignored.
    /// </summary>
    public bool objectGoesToInterface;

    public GameObject debugField;

    public GameObject talkIcon;
    
    public GameObject task;

    public Texture2D cursorExit;
    public Texture2D defaultCursor;

    /// <summary>
    /// Set by the first click on an exit that has a pivot and cleared 0.5 s later. A second click
    /// inside that window places the character at the pivot at once.
    /// </summary>
    public bool goingToExit;

    public GameObject skip_button;

    public GameObject msgWindow;

    /// <summary>
    /// Held true for 0.1 s after hideMessage, so clickTaken swallows the closing click.
    /// </summary>
    public bool hidingMsgWindow;

    /// <summary>
    /// Progress bar shown under a held inventory item. It is parked at (-50, 0) when hidden.
    /// </summary>
    public GameObject holdInventoryBar;

    private void Start()
    {
        itemTaken.SetActive(false);

        loadingText.SetActive(false);
        blackIn.SetActive(false);

        // messagesTimer reschedules itself first thing, so from here on it runs every five seconds
        // for the life of this component.
        Invoke("messagesTimer", 5.0f);

        // Toggles the debug field once at start-up. An inactive field only opens in main_menu with
        // tips and music both off, while an active one is closed and its typed text (if any) is
        // run.
        debugPanel();

        // The msgWindow field is replaced with a clone of the engine's template, parked at (-50,
        // -50) and parented under the engine root object.
        msgWindow = Instantiate(engine.Instance.msgWindow, 
                                new Vector3(-50.0f, -50.0f, -0.1f), 
                                engine.Instance.msgWindow.transform.rotation) as GameObject;
        msgWindow.transform.parent = engine.Instance.rootObj.transform;
    }
	
    void Update()
    {
        // Any scroll wheel movement is forwarded, and interface_scroll uses only the sign of the
        // value to choose the direction.
        if (Input.GetAxis("Mouse ScrollWheel") != 0.0f)
            interface_scroll(Input.GetAxis("Mouse ScrollWheel"));

        // A right click cancels an inventory selection. unselectInventoryObject returns early when
        // nothing is selected.
        if (Input.GetMouseButtonDown(1))
            unselectInventoryObject();
    }

    /// <summary>
    /// a click the interface takes: none while blocked, the next phrase while a text is on screen
    /// </summary>
    public bool clickTaken()
    {
        // Blocking flags take precedence over subtitles. A true result means the click has been
        // used up here.
        if (mouseScriptBlocked || falseClickCheck || hidingMsgWindow)
            return true;

        if (textOnScreen)
        {
            checkSubtitlesNextPhrase();
            return true;
        }
        return false;
    }

    public void refreshResolution()
    {
        // Example: 1920x1080 gives asp 1.777 and 2560x1080 gives 2.37. Both values are used by the
        // scale thresholds below and by the clamps in scene_object_clicked and messagesTimer.
        float sx = Camera.main.pixelWidth;
        float sy = Camera.main.pixelHeight;
        asp = sx / sy;

        // air curing screen back offset
        screenShiftObject.transform.parent.transform.position = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.y);
        // The parent has just been recentred on the camera, and the shift object is zeroed
        // relative to it before its world x is set below.
        screenShiftObject.transform.localPosition = new Vector2(0.0f, 0.0f);

        // The offset and scale are only applied when the main camera has both a parent and a
        // grandparent.
        if (Camera.main.transform.parent != null && Camera.main.transform.parent.transform.parent != null)
        {
            GameObject camera_scr_object = Camera.main.transform.parent.transform.parent.gameObject;
            if (camera_scr_object != null)
            {
                Vector3 rightCorner = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight, 0));
                // Keeps the object 3.2 world units left of the screen's right edge. For example, a
                // right corner at x = 3.55 puts it at x = 0.35.
                screenShiftObject.transform.position = new Vector2(-(3.2f - rightCorner.x), screenShiftObject.transform.position.y);
                screenShiftObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                // The thresholds only apply while a character exists. 16:9 (1.778) keeps scale 1;
                // above 1.799 the scale is 0.85; above 2.1 the second branch overrides it with
                // 0.79 by 0.81.
                if (asp > 1.799f && character.Instance != null)
                {
                    screenShiftObject.transform.localScale = new Vector3(0.85f, 0.85f, 1.0f);
                }
                if (asp > 2.1f && character.Instance != null)
                {
                    screenShiftObject.transform.localScale = new Vector3(0.79f, 0.81f, 1.0f);
                }
            }
        }
    }

    public void restoreInventoryScale()
    {
        screenShiftObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    /// <summary>
    /// выбор языка по умолчанию на основе системного
    /// </summary>
    public void setDefaultLanguage()
    {
        // Only Russian and English change the value. Any other system language leaves
        // selectedLanguage as it was, which starts as "EN".
        if (Application.systemLanguage == SystemLanguage.Russian)
            selectedLanguage = "RU";
        if (Application.systemLanguage == SystemLanguage.English)
            selectedLanguage = "EN";
    }

    /// <summary>
    /// The default "current" is a sentinel that keeps selectedLanguage. Any other value replaces it
    /// before all texts are refreshed.
    /// </summary>
    public void reloadLanguage(string lang = "current")
    {
        if (lang != "current")
            selectedLanguage = lang;

        Debug.Log("language: " + selectedLanguage);

        // reload texts
        UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfTypeAll(typeof(textIngame));

        foreach (textIngame obj in objects)
        {
            if (obj.assignText)
            {
                obj.assignTextNow();
            }

            // Achievement labels use their own object name as the text id.
            if (obj.gameObject.name.Contains("coffee_achievement_"))
            {
                obj.gameObject.GetComponent<TextMesh>().text = textBase.Instance.getTextByID(obj.gameObject.name, 25);
            }
        }

        // Both language icons are first made fully transparent, and then only the one for RU or EN
        // is made opaque. Any other language leaves both hidden.
        if (GameObject.Find("mm_fb_en") != null)
        {
            GameObject.Find("mm_fb_en").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            GameObject.Find("mm_vk_ru").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            if (selectedLanguage == "RU")
                GameObject.Find("mm_vk_ru").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            if (selectedLanguage == "EN")
                GameObject.Find("mm_fb_en").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        }

        // The loading text and its first child are both refilled, because each carries its own
        // textIngame component.
        if (Instance.loadingText != null)
        {
            Instance.loadingText.GetComponent<textIngame>().assignTextNow();
            Instance.loadingText.transform.GetChild(0).GetComponent<textIngame>().assignTextNow();
        }        
    }

    /// <summary>
    /// получение списка активных объектов
    /// </summary>
    /// <returns></returns>
    public GameObject[] getCurrentActiveObjects()
    {
        // The result always has length 100, with the found objects packed at the front and null
        // after them. Callers have to stop at the first null.
        GameObject[] activeObjects = new GameObject[100];
        int j = 0;

        // A clickable object is any child of "objects" that has an Animator and an active, enabled
        // BoxCollider2D. markObjects uses the same filter.
        Component[] anims = GameObject.Find("objects").GetComponentsInChildren(typeof(Animator));

        for (int i = 0; i < anims.Length; i++)
        {
            if (anims[i].GetComponent<BoxCollider2D>() != null && anims[i].GetComponent<BoxCollider2D>().isActiveAndEnabled)
            {
                activeObjects[j] = anims[i].transform.gameObject;
                j++;
            }
        }

        return activeObjects;
    }


    /// <summary>
    /// Has two paths. With an inventory item selected, the click becomes USEON on this object;
    /// otherwise the action menu opens next to the object and waits for a verb button.
    /// </summary>
    public void scene_object_clicked(GameObject scene_object_name)
    {          
        this.currentObject = scene_object_name;
        if (inventoryObjectSelected)
        {            
            hideActionInterface("empty");
            currentAction = "USEON";
            // Spawns a use marker at the target and moves the hover name label away.
            Instantiate(mark_item_on_use, currentObject.transform.position, mark_item.transform.rotation);
            engine.Instance.playSoundByID("action_interface_open");
            onMouseName.transform.position = new Vector2(0, -100);

            // u_raz quest hack
            if (engine.Instance.globalQuestVariables[engine.S1E0_TUTORIAL] == 4)
            {
                engine.Instance.globalQuestVariables[engine.S1E0_TUTORIAL] = 5;
            }
            
            // pivot check
            if (currentObject.transform.childCount > 0)
            {
                if (currentObject.transform.GetChild(0).name == "pivot")
                {
                    Vector2 pivot_position = currentObject.transform.GetChild(0).transform.position;
                    character.Instance.setMovement(pivot_position, currentObject.transform.position, true);
                }
                else
                {
                    if (currentAction != string.Empty)
                    {
                        engine.Instance.checkAction(currentAction, currentObject.GetComponent<scene_object>().sceneObjectName);                        
                    }
                }
            }
            else
            {
                if (currentAction != string.Empty)
                {
                    engine.Instance.checkAction(currentAction, currentObject.GetComponent<scene_object>().sceneObjectName);                    
                }
            }
            return;
        }

        // First clamp in world units: x is capped at 1.65, and on narrow screens (asp under 1.4)
        // it is kept in [-1.9, 0.85]. For example, an object at x = 2.0 opens the menu at 1.65.
        actionInterface.transform.position = scene_object_name.transform.position;

        // screen side corrects
        if (actionInterface.transform.position.x > 1.65f)
            actionInterface.transform.position = new Vector2(1.65f, actionInterface.transform.position.y);

        if (asp < 1.4f)
        {            
            if (actionInterface.transform.position.x < -1.9f)
                actionInterface.transform.position = new Vector2(-1.9f, actionInterface.transform.position.y);

            if (actionInterface.transform.position.x > 0.85f)
                actionInterface.transform.position = new Vector2(0.85f, actionInterface.transform.position.y);
        }

        // Second clamp in screen pixels, using the renderer's half-width. Only the x of each
        // converted point is used.
        Vector3 left_corner = Camera.main.WorldToScreenPoint(new Vector3(
                                                                    actionInterface.transform.position.x - (actionInterface.GetComponent<Renderer>().bounds.size.x) / 2,
                                                                    actionInterface.transform.position.y));
        Vector3 right_corner = Camera.main.WorldToScreenPoint(new Vector3(
                                                                    actionInterface.transform.position.x + (actionInterface.GetComponent<Renderer>().bounds.size.x) / 2,
                                                                    actionInterface.transform.position.y));

        // If the left edge falls under 50 px, the menu is shifted so that its left edge sits
        // exactly at 50 px.
        if (left_corner.x < 50)
        {
            actionInterface.transform.position = new Vector2(Camera.main.ScreenToWorldPoint(
                                                                new Vector3(
                                                                50, 
                                                                actionInterface.transform.position.y, 
                                                                actionInterface.transform.position.z)).x + (actionInterface.GetComponent<Renderer>().bounds.size.x) / 2,
                                                                actionInterface.transform.position.y);
        }

        // If the right edge passes 85% of the screen width, the menu is shifted so that its right
        // edge sits on that line.
        if (right_corner.x > Camera.main.pixelWidth * 0.85f)
        {
            actionInterface.transform.position = new Vector2(Camera.main.ScreenToWorldPoint(
                                                                new Vector3(
                                                                Camera.main.pixelWidth * 0.85f, 
                                                                actionInterface.transform.position.y, 
                                                                actionInterface.transform.position.z)).x - (actionInterface.GetComponent<Renderer>().bounds.size.x) / 2,
                                                                actionInterface.transform.position.y);
        }

        // The final clamp keeps y within [-0.42, 1.23].
        if (actionInterface.transform.position.y < -0.42f)
            actionInterface.transform.position = new Vector2(actionInterface.transform.position.x, -0.42f);

        if (actionInterface.transform.position.y > 1.23f)
            actionInterface.transform.position = new Vector2(actionInterface.transform.position.x, 1.23f);

        talkIcon.SetActive(false);
        // The talk icon is shown only for objects that carry isTalkObject.
        if (scene_object_name.GetComponent<isTalkObject>() != null)
        {
            talkIcon.SetActive(true);
        }
        actionInterface.GetComponent<Animator>().Play("action_interface_open");
        engine.Instance.playSoundByID("action_interface_open");

        onMouseName.transform.position = new Vector2(0, -100);

        setTextToTextObject(actionInterface_objectName, scene_object_name.GetComponent<scene_object>().sceneObjectName);

        isActionPerformed = true;
        isInterfaceOpened = true;

        // Cleared so that no verb is pending until a LOOK/USE/TALK arrives through
        // hideActionInterface.
        Instance.currentAction = string.Empty;

        // After one second, free_interface clears isActionPerformed again.
        Invoke("free_interface", 1.0f);
    }

    public void free_interface()
    {
        isActionPerformed = false;
    }

    /// <summary>
    /// Has three cases. A second click on the selected item opens the menu for it. A click on a
    /// different item while one is selected sends USEON. With nothing selected, the item becomes
    /// selected, either opening the menu or following the mouse.
    /// </summary>
    public void inventory_object_clicked(GameObject scene_object_name, bool openActionInterface = false)
    {
        currentObject = scene_object_name;

        // Any click ends a pending hold, so the hold bar is parked and reset.
        holdInventoryBar.transform.position = new Vector2(-50.0f, 0.0f);
        holdInventoryBar.GetComponent<Animator>().Play("empty");

        // u_raz quest hack
        if (engine.Instance.globalQuestVariables[engine.S1E0_TUTORIAL] == 2)
        {
            engine.Instance.globalQuestVariables[engine.S1E0_TUTORIAL] = 3;
        }
        
        if (inventoryObjectSelected)
        {
            // Items are compared by GameObject name, not by reference.
            if (currentInventoryActiveObject.name == currentObject.name)
            {
                // u_raz quest hack
                if (engine.Instance.globalQuestVariables[engine.S1E0_TUTORIAL] == 8)
                {
                    // Moves tutorial step 8 on to 11, the same jump as the openActionInterface
                    // path below.
                    engine.Instance.globalQuestVariables[engine.S1E0_TUTORIAL] = 11;
                }

                // The menu opens 1.2 units left of the inventory column's first child, level with
                // the clicked item.
                actionInterface.transform.position = new Vector2(inventoryObject.transform.GetChild(0).transform.position.x - 1.2f,
                                                                            scene_object_name.transform.position.y);
                talkIcon.SetActive(false);
                if (scene_object_name.GetComponent<isTalkObject>() != null)
                {
                    talkIcon.SetActive(true);
                }
                actionInterface.GetComponent<Animator>().Play("action_interface_open");
                setTextToTextObject(actionInterface_objectName, scene_object_name.GetComponent<inventory_object>().sceneObjectName);

                isActionPerformed = true;
                isInterfaceOpened = true;

                if (character.Instance != null)
                    character.Instance.stopCharacter();

                return;
            }

            // The clicked item's name is the target. Afterwards the verb and the selection are
            // both cleared, so every combination is a single shot.
            currentAction = "USEON";
            engine.Instance.playSoundByID("action_interface_open");
            engine.Instance.checkAction(currentAction, currentObject.GetComponent<inventory_object>().sceneObjectName);
            currentAction = string.Empty;
            
            if (character.Instance != null)
                character.Instance.stopCharacter();

            hideActionInterface("empty");
            hideInventoryObjectSelection();

            return;
        }

        engine.Instance.playSoundByID("action_interface_open");

        // The clicked item becomes the active one before choosing between opening the menu and
        // plain selection.
        currentInventoryActiveObject = currentObject;

        // This path both opens the menu and marks the item selected, so a following click on a
        // scene object becomes USEON.
        if (openActionInterface)
        {
            // u_raz quest hack
            if (engine.Instance.globalQuestVariables[engine.S1E0_TUTORIAL] == 8)
            {
                engine.Instance.globalQuestVariables[engine.S1E0_TUTORIAL] = 11;
            }

            actionInterface.transform.position = new Vector2(inventoryObject.transform.GetChild(0).transform.position.x - 1.2f,
                                                                        scene_object_name.transform.position.y);
            talkIcon.SetActive(false);
            if (scene_object_name.GetComponent<isTalkObject>() != null)
            {
                talkIcon.SetActive(true);
            }
            actionInterface.GetComponent<Animator>().Play("action_interface_open");
            setTextToTextObject(actionInterface_objectName, scene_object_name.GetComponent<inventory_object>().sceneObjectName);

            isActionPerformed = true;
            isInterfaceOpened = true;
            inventoryObjectSelected = true;

            inventory_item_active.transform.position = scene_object_name.transform.position;

            if (character.Instance != null)
                character.Instance.stopCharacter();

            return;
        }

        inventoryObjectSelected = true;
        inventory_item_active.transform.position = scene_object_name.transform.position;
       
        if (character.Instance != null)
            character.Instance.stopCharacter();

        hideActionInterface("empty");

        // Except on Android, a copy of the item is made to follow the mouse. It has scale 0.35,
        // sorting order 15, and its animator and collider switched off, and
        // hideInventoryObjectSelection destroys it.
        if (Application.platform != RuntimePlatform.Android)
        {
            selectedInvItem = Instantiate(scene_object_name, new Vector2(-100, 0),
                                                scene_object_name.transform.rotation) as GameObject;
            selectedInvItem.GetComponent<inventory_object>().onMouse = true;
            selectedInvItem.GetComponent<SpriteRenderer>().sortingOrder = 15;
            selectedInvItem.transform.localScale = new Vector2(0.35f, 0.35f);
            selectedInvItem.name = selectedInvItem.GetComponent<inventory_object>().sceneObjectName;
            selectedInvItem.GetComponent<Animator>().enabled = false;
            selectedInvItem.GetComponent<BoxCollider2D>().enabled = false;            
        }

        // Cancels any pending timed hide, so the menu state set here is not undone later.
        CancelInvoke("hideActionInterfaceByTimer");
    }


    public void showInventoryHoldProgressBar(GameObject scene_object_name)
    {
        // Places the bar 0.16 units below the held item and starts its fill animation. The
        // tutorial moves from step 8 to 9.
        holdInventoryBar.transform.position = new Vector2(scene_object_name.transform.position.x,
                                                          scene_object_name.transform.position.y - 0.16f);
        holdInventoryBar.GetComponent<Animator>().Play("holdInventoryBarFill");

        // u_raz quest hack
        if (engine.Instance.globalQuestVariables[engine.S1E0_TUTORIAL] == 8)
        {
            engine.Instance.globalQuestVariables[engine.S1E0_TUTORIAL] = 9;
        }
    }

    public void hideActionInterfaceByTimer()
    {
        hideActionInterface("empty");
    }

    /// <summary>
    /// Scrolling needs 8 or more items and no pending engine afterAction. For 15 items, forward
    /// steps go 0, 7, 14 and then wrap to 0, because 21 &gt;= 15.
    /// </summary>
    public void interface_scroll(float scroll_direction)
    {
        if (getInventoryRealLength() < 8)
            return;        
        
        if (engine.Instance.afterAction != string.Empty)
        {
            return;
        }
        
        if (scroll_direction > 0.0f)
        {            
            currentInventoryOffset += 7;
            if (currentInventoryOffset >= getInventoryRealLength())
                currentInventoryOffset = 0;
            arrangeInterfaceObjects();
        }

        if (scroll_direction < 0.0f)
        {            
            // Going back from 0 wraps to the last page start, ((n-1)/7)*7. With 15 items that is
            // 14/7*7 = 14.
            currentInventoryOffset -= 7;
            if (currentInventoryOffset < 0)
                currentInventoryOffset = ((getInventoryRealLength() - 1) / 7) * 7;
            arrangeInterfaceObjects();
        }
    }

    /// <summary>
    /// Cancels the selection only if one exists. It also hides the action menu and stops the
    /// character.
    /// </summary>
    public void unselectInventoryObject()
    {
        if (!inventoryObjectSelected)
            return;

        hideActionInterface("empty");
        hideInventoryObjectSelection();

        if (character.Instance != null)
            character.Instance.stopCharacter();
    }

    /// <summary>
    /// Each check below is a separate if, so one object can trigger more than one block when its
    /// name or components match several of them.
    /// </summary>
    public void interface_button_clicked(GameObject buttonName)
    {
        if (buttonName.name == "enable_debug_set")
        {
            debugPanel();
        }

        // The verb buttons only play a sound, set isActionPerformed and drop any item selection
        // here. The verb itself is not dispatched in this method.
        if (buttonName.name == "action_interface_look" ||
           buttonName.name == "action_interface_use" ||
           buttonName.name == "action_interface_talk")
        {
            engine.Instance.playSoundByID("button");

            isActionPerformed = true;
            hideInventoryObjectSelection();

            CancelInvoke("hideActionInterfaceByTimer");
        }

        // Exit objects carrying changeLocationObject skip the pressed animation.
        if (buttonName.GetComponent<Animator>() != null && buttonName.GetComponent<changeLocationObject>() == null)
        {
            buttonName.GetComponent<Animator>().Play("button_pressed");
        }

        if (buttonName.GetComponent<changeLocationObject>() != null)
        {
            // The first click on an exit with a pivot walks the character there. A second click
            // within 0.5 s sets changingScene and places the character on the pivot.
            if (buttonName.transform.childCount > 0 && buttonName.transform.GetChild(0).name == "pivot")
            {
                Vector2 pivot_position = buttonName.transform.GetChild(0).transform.position;
                character.Instance.setMovement(pivot_position, buttonName.transform.position, true);

                if (!goingToExit)
                {
                    goingToExit = true;
                    Invoke("disableGoingToExit", 0.5f);
                }
                else
                {
                    engine.Instance.changingScene = true;
                    character.Instance.transform.position = pivot_position;
                }
            }
            // The verb and the target are recorded even when the exit has no pivot.
            currentAction = "USE";
            currentObject = buttonName;
        }

        if (buttonName.name == "action_interface_close")
        {
            engine.Instance.playSoundByID("button");
            currentAction = "USE";
            engine.Instance.checkAction(currentAction, "exit_current_scene");            
        }

        if (buttonName.name == "action_terminal_close")
        {
            engine.Instance.playSoundByID("button");
            currentAction = "USE";
            engine.Instance.checkAction(currentAction, "exit_terminal_scene");            
        }

        if (buttonName.name == "inventory_button_down")
        {
            engine.Instance.playSoundByID("button");
            // Works like interface_scroll but without its 8-item and afterAction guards. With 3
            // items, 7 >= 3 wraps to 0, and going up gives ((3-1)/7)*7 = 0.
            currentInventoryOffset += 7;
            if (currentInventoryOffset >= getInventoryRealLength())
                currentInventoryOffset = 0;
            arrangeInterfaceObjects();
        }

        if (buttonName.name == "inventory_button_up")
        {
            engine.Instance.playSoundByID("button");
            currentInventoryOffset -= 7;
            if (currentInventoryOffset < 0)
                currentInventoryOffset = ((getInventoryRealLength() - 1) / 7) * 7;
            arrangeInterfaceObjects();
        }

        if (buttonName.name == "pause_button")
        {
            // Ignored while an item is flying into the inventory.
            if (objectGoesToInterface)
                return;

            engine.Instance.playSoundByID("button");

            engine.Instance.pauseMusic(false);

            if (engine.Instance.isMusicOn)
                engine.Instance.menuMusic.GetComponent<AudioSource>().Play();

            // The interface is hidden before the forbidToMove check, so a blocked pause still
            // closes the menu and drops the selection.
            hideActionInterface("empty");
            hideInventoryObjectSelection();

            if (character.Instance != null)
            {
                if (character.Instance.forbidToMove)
                    return;
            }
            engine.Instance.changeScene("main_menu");
        }

        if (buttonName.name == "help_button")
        {
            engine.Instance.playSoundByID("button");
            hideActionInterface("empty");
            sayTip();
        }

        if (buttonName.name == "skip_intro")
        {
            // Skip intro is sent straight to checkAction without a button sound.
            engine.Instance.checkAction("USE", "S1E1_skip_start_cutscene");
        }

        if (buttonName.name == "S1E1_ending_menu")
        {
            engine.Instance.playSoundByID("button");

            engine.Instance.pauseMusic(false);

            if (engine.Instance.isMusicOn)
                engine.Instance.menuMusic.GetComponent<AudioSource>().Play();

            // Clears gameLaunched before returning to the main menu, unlike the pause button.
            engine.Instance.gameLaunched = false;
            engine.Instance.changeScene("main_menu");
        }
    }

    private void disableGoingToExit()
    {
        goingToExit = false;
    }

    /// <summary>
    /// change debug field state
    /// </summary>
    public void debugPanel()
    {
        // Opening the field is only allowed in main_menu with tips and music both off. Closing it
        // is always allowed.
        if (debugField.activeSelf == false)
        {
            if (engine.Instance.currentScene != "main_menu")
                return;

            if (engine.Instance.isTipsOn || engine.Instance.isMusicOn)
                return;
        }
        string tempStringForDebugField = string.Empty;
        if (debugField.activeSelf == true)
        {
            // The typed text is read and the field cleared before the toggle. The text is run only
            // when the field ends up closed and was non-empty, and any exception from debugAction
            // is logged and dropped.
            tempStringForDebugField =
                GameObject.Find("enter_debug_field").GetComponent<InputField>().text;

            GameObject.Find("enter_debug_field").GetComponent<InputField>().text = string.Empty;
        }
        debugField.SetActive(!debugField.activeSelf);

        if (debugField.activeSelf == false && tempStringForDebugField.Length > 0)
        {
            try
            {
                engine.Instance.debugAction(tempStringForDebugField);
            }
            catch (Exception)
            {
                Debug.Log("Incorrect action!");
            }
        }
    }

    public void hideInventoryObjectSelection()
    {
        inventoryObjectSelected = false;
        // Also destroys the mouse-following copy made in inventory_object_clicked, if one exists.
        inventory_item_active.transform.position = new Vector3(-100.0f, 0.0f, 0.0f);

        if (selectedInvItem != null)
            DestroyObject(selectedInvItem);

        // u_raz quest hack
        if (engine.Instance.globalQuestVariables[engine.S1E0_TUTORIAL] == 4)
        {
            engine.Instance.globalQuestVariables[engine.S1E0_TUTORIAL] = 1;
        }
    }

    /// <summary>
    /// Any actionType hides the menu. Only "LOOK", "USE" and "TALK" also set currentAction and
    /// dispatch it to currentObject.
    /// </summary>
    public void hideActionInterface(string actionType)
    {
        Instance.actionInterface.transform.position = new Vector2(0, -300);
        Instance.isInterfaceOpened = false;

        if (actionType == "LOOK" || actionType == "USE" || actionType == "TALK")
        {
            currentAction = actionType;

            if (currentObject.GetComponent<scene_object>() != null)
            {
                // pivot check
                if (currentObject.transform.childCount > 0 && currentObject.transform.GetChild(0).name == "pivot")
                {
                    Vector2 pivot_position = currentObject.transform.GetChild(0).transform.position;
                    character.Instance.setMovement(pivot_position, currentObject.transform.position, true);
                }

                if (currentObject.transform.childCount == 0 || currentObject.transform.GetChild(0).name != "pivot")
                {                                                         
                    if (currentAction != string.Empty)
                    {
                        engine.Instance.checkAction(currentAction, currentObject.GetComponent<scene_object>().sceneObjectName);
                    }
                }
            }

            // Inventory objects have no pivot handling and are always checked immediately.
            if (currentObject.GetComponent<inventory_object>() != null)
            {
                engine.Instance.checkAction(currentAction, currentObject.GetComponent<inventory_object>().sceneObjectName);
            }
        }
        
        // The hold bar is hidden for every actionType, including "empty".
        hideHoldInventoryBar();
    }

    public void hideInventoryInterface()
    {
        inventoryObject.GetComponent<Animator>().Play("removeInventory");

        task.GetComponent<Animator>().Play("normal");
    }

    public void showInventoryInterface()
    {      
        inventoryObject.GetComponent<Animator>().Play("inventoryInPosition");
    }

    public void hideHoldInventoryBar()
    {
        holdInventoryBar.transform.position = new Vector2(-50.0f, 0.0f);
        holdInventoryBar.GetComponent<Animator>().Play("empty");
    }

    void Awake()
    {
        Instance = this;
    }

    public void setTextToTextObject(GameObject textObject, string text_id)
    {
        // The same resolved text is written to the object's TextMesh and to its first child's
        // TextMesh.
        string resultText = textBase.Instance.getTextByID(text_id, 30);

        textObject.GetComponent<TextMesh>().text = resultText;


        GameObject shadowing = textObject.transform.GetChild(0).gameObject;

        if (shadowing != null)
        {
            shadowing.GetComponent<TextMesh>().text = resultText;
        }
    }

    public void setNewTask(string taskNum)
    {
        int taskId = -1;

        // Takes the first null or empty slot. With all 25 slots taken the task is dropped with no
        // banner, and a duplicate number is stored again.
        for (int i = 0; i < tasks.Length; i++)
        {
            if (tasks[i] == null || tasks[i] == string.Empty)
            {
                taskId = i; break;
            }
        }

        if (taskId == -1)
            return;

        tasks[taskId] = taskNum;

        addMessageToLine(taskNum, true);
    }

    public void finishTask(string taskNum)
    {
        int taskId = -1;

        // Clears the first slot holding this number. An unknown number does nothing and queues no
        // banner.
        for (int i = 0; i < tasks.Length; i++)
        {
            if (tasks[i] == taskNum)
            {
                taskId = i; break;
            }
        }

        if (taskId == -1)
            return;

        tasks[taskId] = string.Empty;

        addMessageToLine(taskNum, false);
    }

    private void addMessageToLine(string taskNum, bool add)
    {
        int msgId = -1;

        for (int i = 0; i < messages.Length; i++)
        {
            if (messages[i] == null || messages[i] == string.Empty)
            {
                msgId = i; break;
            }
        }

        // With all 10 message slots full, the notification is dropped.
        if (msgId == -1)
            return;

        if (add)
            messages[msgId] = ":begin: " + textBase.Instance.getTextByID("S1E1_tasks_" + taskNum, 42);

        // flashback check
        if (add && int.Parse(taskNum) >= 200 && int.Parse(taskNum) < 207)
            messages[msgId] = ":begin_flashback: " + textBase.Instance.getTextByID("S1E1_tasks_" + taskNum, 42);

        if (!add)
            messages[msgId] = ":complete: " + textBase.Instance.getTextByID("S1E1_tasks_" + taskNum, 42);

        // In specialMode each notification is also spoken: a new/finished cue followed by the task
        // text.
        if (engine.Instance.specialMode)
        {
            if (add)
                engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("S1E1_new_task");
            if (!add)
                engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("S1E1_finished_task");

            engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("S1E1_tasks_" + taskNum);
        }
    }

    private void messagesTimer()
    {
        // Rescheduled before the early returns, so the loop keeps running in the menu and while
        // the inventory is hidden.
        Invoke("messagesTimer", 5.0f);

        if (engine.Instance.currentScene == "main_menu")
            return;

        if (!inventoryObject.activeSelf)
            return;

        // Hides the three banner icons: child 1 for a new task, child 3 for a flashback, child 2
        // for a completed task.
        task.transform.GetChild(1).gameObject.SetActive(false);
        task.transform.GetChild(2).gameObject.SetActive(false);
        task.transform.GetChild(3).gameObject.SetActive(false);

        int msgId = -1;

        // Takes the lowest-index pending message. Only one banner is shown per five-second tick.
        for (int i = 0; i < messages.Length; i++)
        {
            if (messages[i] != null && messages[i] != string.Empty)
            {
                msgId = i; break;
            }
        }

        if (msgId == -1)
            return;

        // Each tag is stripped, plays its sound and turns on its icon. The remaining text goes to
        // child 0 and to child 0's own child.
        if (messages[msgId].Contains(":begin: "))
        {
            messages[msgId] = messages[msgId].Replace(":begin: ", string.Empty);
            engine.Instance.playSoundByID("new_task");
            task.transform.GetChild(1).gameObject.SetActive(true);
        }

        if (messages[msgId].Contains(":begin_flashback: "))
        {
            messages[msgId] = messages[msgId].Replace(":begin_flashback: ", string.Empty);
            engine.Instance.playSoundByID("new_task");
            task.transform.GetChild(3).gameObject.SetActive(true);
        }

        if (messages[msgId].Contains(":complete: "))
        {
            messages[msgId] = messages[msgId].Replace(":complete: ", string.Empty);
            engine.Instance.playSoundByID("task_complete");
            task.transform.GetChild(2).gameObject.SetActive(true);
        }

        task.transform.GetChild(0).GetComponent<TextMesh>().text = messages[msgId];
        task.transform.GetChild(0).transform.GetChild(0).GetComponent<TextMesh>().text = messages[msgId]; 
        // The slot is freed so addMessageToLine can use it again.
        messages[msgId] = string.Empty;

        if (asp < 1.4)
        {
            task.GetComponent<Animator>().Play("taskController_show_small");
        }
        else
        {
            task.GetComponent<Animator>().Play("taskController_show");
        }
    }

    public void hideSubtitles()
    {
        subtitles.transform.position = new Vector2(subtitles.transform.position.x, -100);
        textOnScreen = false;
        // Blocks clicks for 0.1 s. A pending afterAction is resumed with "AFTER"; otherwise a tip
        // may be offered.
        falseClickCheck = true;
        Invoke("removeFalseClickCheck", 0.1f);

        currentTextOnScreen = string.Empty;

        if (engine.Instance.afterAction == string.Empty)
        {
            checkTips();
        }

        if (engine.Instance.afterAction != string.Empty)
        {
            engine.Instance.checkAction("AFTER", "AFTER");
        }
    }

    private void removeFalseClickCheck()
    {
        falseClickCheck = false;
    }

    public void character_say(string dialog_id)
    {
        engine.Instance.rootObj.GetComponent<setSubtitles>().character_say(dialog_id);
    }

    public void checkSubtitlesNextPhrase()
    {
        engine.Instance.rootObj.GetComponent<setSubtitles>().checkSubtitlesNextPhrase();
    }

    private void checkTips()
    {
        // Tips are said only when enabled and tipsTime is 5 or more.
        if (engine.Instance.isTipsOn == false)
            return;

        if (engine.Instance.tipsTime < 5)
            return;

        sayTip();        
    }

    private void sayTip()
    {
        // No tip is given while the character exists and is either forbidden to move or not
        // standing.
        if (character.Instance != null)
        {
            if (character.Instance.forbidToMove)
                return;
            if (character.Instance.checkCurrentCharState("stand") == false)
                return;
        }

        // daily tips
        tipsGroupCounter++;
        // Counter 0 becomes 1 and then 2 for story tips; the next call makes it 3, resets it to 0
        // and says the daily tip. The pattern is two story tips, then one daily tip.
        if (tipsGroupCounter > 2)
        {
            tipsGroupCounter = 0;
            character_say("nextTip_fb^dialogSet^1");
            return;
        }

        // story tips
        string currentGroupNum = engine.Instance.globalQuestVariables[engine.CURRENT_EPISODE].ToString();
        if (currentGroupNum == "0" || currentGroupNum == "1")
            currentGroupNum = string.Empty;

        if (currentGroupNum != string.Empty)
            currentGroupNum += "0";

        for (int i = 0; i < engine.Instance.progressChecked.Length; i++)
        {
            // Says the tip for the first unchecked progress index whose text exists, where
            // "not_found" means it is missing. tipsTime is reset only when a tip is actually said.
            if (engine.Instance.progressChecked[i] == false)
            {
                if (textBase.Instance.getTextByID("nextTip_" + currentGroupNum + i.ToString(), 30) != "not_found")
                {
                    character_say("nextTip_" + currentGroupNum + i.ToString() + "^dialogSet^1");
                    engine.Instance.tipsTime = 0;
                    break;
                }
            }
        }
    }


    public void markObjects()
    {
        // Spawns one marker at each clickable object, using the same filter as
        // getCurrentActiveObjects. deMarkObjects only clears the flag and leaves the spawned
        // markers in place.
        markedObjects = true;

        Component[] anims = GameObject.Find("objects").GetComponentsInChildren(typeof(Animator));

        for (int i = 0; i < anims.Length; i++)
        {
            if (anims[i].GetComponent<BoxCollider2D>() != null && anims[i].GetComponent<BoxCollider2D>().isActiveAndEnabled)
            {
                Instantiate(mark_item, anims[i].transform.position, mark_item.transform.rotation);
            }
        }                
    }

    public void deMarkObjects()
    {
        markedObjects = false;
    }

    public void showAchivement(int achNum)
    {
        achivementBlock.transform.GetChild(0).GetComponent<TextMesh>().text = 
            textBase.Instance.getTextByID("coffee_achievement_" + achNum, 20);
        achivementBlock.GetComponent<Animator>().Play("coffee_break_up_and_down");

        engine.Instance.playSoundByID("achievement");
    }

    public void addItemToInventory(string item)
    {
        objectGoesToInterface = false;

        // Stopping before playing restarts the pickup sound when it is already running.
        engine.Instance.rootObj.GetComponent<soundManager>().stopSoundByID("take_object");
        engine.Instance.rootObj.GetComponent<soundManager>().playSoundByID("take_object");

        if (engine.Instance.specialMode == false)
        {
            itemTaken.SetActive(true);
            itemTaken.transform.position = new Vector3(Camera.main.transform.position.x,
                                                       Camera.main.transform.position.y,
                                                       itemTaken.transform.position.z);
        }

        // Every template whose name matches adds one instance to the next free slot. The loop
        // stops before the last template index.
        for (int i = 0; i < inventoryItems.Length - 1; i++)
        {
            if (inventoryItems[i] != null && inventoryItems[i].name == item)
            {
                emptySlotNumber = getInventoryEmptySlotNumber();

                inventory[emptySlotNumber] = Instantiate(inventoryItems[i],
                                                            new Vector3(Camera.main.transform.position.x - 0.3f,
                                                                        Camera.main.transform.position.y,
                                                                        -0.1f),
                                                            inventoryItems[i].transform.rotation) as GameObject;

                // In normal mode the new item plays scaleToNormal near the camera, and its name is
                // shown on the taken panel until showItemInInventory moves it. In specialMode it
                // is announced by voice and moved in at once.
                if (engine.Instance.specialMode == false)
                {
                    inventory[emptySlotNumber].GetComponent<Animator>().Play("scaleToNormal");
                    setTextToTextObject(GameObject.Find("takenObjectName"), item);
                }
                else
                {
                    engine.Instance.textToVoice.GetComponent<TestVoice>().sayText("special_use_take_object");
                    engine.Instance.textToVoice.GetComponent<TestVoice>().sayText(inventory[emptySlotNumber].GetComponent<inventory_object>().sceneObjectName);
                    showItemInInventory();
                }
            }
        }
    }

    public void restoreAllInventoryObjects(string[] allInvObjects)
    {
        inventoryObject.SetActive(true);

        // Null names are skipped. Each match is placed under inventoryObject with its animator off
        // and renamed to its sceneObjectName.
        for (int i = 0; i < allInvObjects.Length; i++)
        {
            if (allInvObjects[i] != null)
            {
                for (int j = 0; j < inventoryItems.Length - 1; j++)
                {
                    if (inventoryItems[j] != null && inventoryItems[j].name == allInvObjects[i])
                    {
                        emptySlotNumber = getInventoryEmptySlotNumber();

                        inventory[emptySlotNumber] = Instantiate(inventoryItems[j],
                            new Vector3(0.0f,
                                        0.84f,
                                        -0.1f),
                            inventoryItems[j].transform.rotation) as GameObject;
                        inventory[emptySlotNumber].transform.parent = inventoryObject.transform;
                        inventory[emptySlotNumber].GetComponent<Animator>().enabled = false;
                        inventory[emptySlotNumber].name = inventory[emptySlotNumber].GetComponent<inventory_object>().sceneObjectName;
                    }
                }
            }
        }
        // Lays out immediately and once more 0.2 s later.
        arrangeInterfaceObjects();
        Invoke("arrangeInterfaceObjects", 0.2f);
    }

    public void removeAllObjects()
    {
        // Destroys and nulls slots 0 to 18 and resets the scroll offset to the first page.
        for (int i = 0; i < inventory.Length - 1; i++)
        {
            if (inventory[i] != null)
            {
                DestroyObject(inventory[i]);
                inventory[i] = null;
            }
        }

        currentInventoryOffset = 0;
    }

    public void removeItemFromInventory(string item)
    {
        for (int i = 0; i < inventory.Length - 1; i++)
        {
            // Only the first item with this sceneObjectName is removed. Later slots shift left by
            // one to keep the array packed, so [A, B, C, null] without B becomes [A, C, null,
            // null].
            if (inventory[i] != null && inventory[i].GetComponent<inventory_object>().sceneObjectName == item)
            {
                DestroyObject(inventory[i]);

                // replacement
                for (int j = i; j < inventory.Length - 1; j++)
                {
                    inventory[j] = inventory[j + 1];
                }

                arrangeInterfaceObjects();

                return;
            }
        }
    }

    public void showItemInInventory()
    {
        objectGoesToInterface = true;

        itemTaken.SetActive(false);

        // Depends on emptySlotNumber from the preceding addItemToInventory. After one second,
        // objectIsInInterface clears the flag and relays the inventory.
        inventory[emptySlotNumber].GetComponent<Animator>().Play("putToInterface");

        inventory[emptySlotNumber].name = inventory[emptySlotNumber].GetComponent<inventory_object>().sceneObjectName;

        Invoke("objectIsInInterface", 1.0f);
    }

    private void objectIsInInterface()
    {
        objectGoesToInterface = false;
        arrangeInterfaceObjects();
    }

    public void arrangeInterfaceObjects()
    {
        if (!inventoryObject.activeSelf)
            inventoryObject.SetActive(true);

        // The highlight is parked first and put back below only if the selected item lands on the
        // visible page.
        inventory_item_active.transform.position = new Vector3(-100.0f, 0.0f, 0.0f);

        Vector3 oldScreenShiftObjectScale = screenShiftObject.transform.localScale;
        // Items are placed at unit scale so their world positions do not depend on the wide-screen
        // shrink. The old scale is put back afterwards.
        restoreInventoryScale();

        float back_posx = GameObject.Find("inventory_back_square").transform.position.x;

        // With fewer than 8 items, or an offset past the end, the view returns to the first page.
        if (getInventoryRealLength() < 8)
        {
            currentInventoryOffset = 0;
        }

        if (currentInventoryOffset > getInventoryRealLength())
        {
            currentInventoryOffset = 0;
        }

        for (int i = 0; i < inventory.Length - 1; i++)
        {
            if (inventory[i] != null)
            {
                // Every item is first shrunk to 0.3 and moved to x = -100. Only the visible seven
                // are brought back.
                inventory[i].transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
                inventory[i].transform.position = new Vector3(-100, 0, -0.1f);
                inventory[i].GetComponent<SpriteRenderer>().sortingOrder = 12;
            }
        }

        for (int i = currentInventoryOffset; i < currentInventoryOffset + 7 && i < inventory.Length; i++)
        {
            if (inventory[i] != null)
            {
                // Items are stacked downward from 1.19 above the inventory's grandparent y, 0.411
                // apart. With offset 7, slot 9 sits at grandparent y + 1.19 - 0.822.
                inventory[i].transform.position = new Vector3(back_posx + 0.008f, (1.19f + 
                                                                                  inventoryObject.transform.parent.transform.parent.transform.position.y) -
                                                                                   0.411f * (i - currentInventoryOffset),
                                                                                   -0.1f);
                
                if (inventoryObjectSelected && currentInventoryActiveObject == inventory[i])
                {
                    inventory_item_active.transform.position = inventory[i].transform.position;
                }
            }
        }

        screenShiftObject.transform.localScale = oldScreenShiftObjectScale;

        // airing curing hack
        if (engine.Instance.afterAction != string.Empty)
        {
            engine.Instance.checkAction("AFTER", "AFTER");
        }
    }

    private int getInventoryEmptySlotNumber()
    {
        // Returns the first null slot among indices 0 to 18, or -1 when all of them are filled.
        for (int i = 0; i < inventory.Length - 1; i++)
        {
            if (inventory[i] == null)
            {
                return i;
            }
        }
        return -1;
    }

    private int getInventoryRealLength()
    {
        // Because the array is kept packed, the first null index equals the item count. It is 19
        // when slots 0 to 18 are all filled.
        for (int i = 0; i < inventory.Length - 1; i++)
        {
            if (inventory[i] == null)
                return i;
        }
        return inventory.Length - 1;
    }

    public void showLoadingText()
    {
        loadingText.SetActive(true);
        // Shows the loading text centred on the camera.
        loadingText.transform.position = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.y);
    }

    public void showMessage(string msgTxt)
    {
        // The window is brought to the origin and its first child's TextMesh receives the message.
        msgWindow.transform.position = new Vector2(0.0f, 0.0f);
        msgWindow.transform.GetChild(0).transform.gameObject.GetComponent<TextMesh>().text = msgTxt;
    }

    public void hideMessage()
    {
        msgWindow.transform.position = new Vector2(-50.0f, -50.0f);
        // Parks the window back at (-50, -50) and swallows clicks for 0.1 s through clickTaken.
        hidingMsgWindow = true;        
        Invoke("enableMshEntering", 0.1f);
    }

    private void enableMshEntering()
    {
        hidingMsgWindow = false;        
    }
}
