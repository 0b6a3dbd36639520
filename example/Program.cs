/*
 * The start: does the Unity editor's part. It builds the game's three scenes (CentralPlaza,
 * ObservationDeck and Pools, in that build order) with the objects, components and Inspector values
 * the scripts look up, then runs the Unity stand-in's player loop from typed console lines.
 * The optional argument sets QuestManager's quest_origin (Ink, Fake or Seed) before it wakes.
 * Sprites are blank placeholders named for what they stand for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using QuestSystem;
using QuestSystem.CharacterPlacement;
using InkSystem;
using InteractionSystem;

public static class Program
{
    public static void Main(string[] args)
    {
        QuestManager.QuestOrigin origin = QuestManager.QuestOrigin.Ink;
        if (args.Length > 0)
        {
            // The parse ignores case, so "seed" gives Seed; a name outside the enum throws
            // ArgumentException before any scene is registered, and with no argument the origin
            // stays Ink.
            origin = Enum.Parse<QuestManager.QuestOrigin>(args[0], true);
        }
        Scenes.Register(origin);
        PlayMode.Run(Console.In);
    }
}

/// <summary>
/// Every scene builder is handed to SceneManager under its scene name, and each one calls
/// KeptObjects first, then Common, then its two doors, then its own objects.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One layer index serves two places: the Ground box is put on it, and the player's ground mask
    /// is 1 &lt;&lt; 8 = 256, which selects only this layer.
    /// </summary>
    const int GroundLayer = 8;

    /// <summary>
    /// Register sets this and KeptObjects reads it while a scene is built, so it must be set before
    /// any scene builds. It holds one value for the whole process.
    /// </summary>
    static QuestManager.QuestOrigin questOrigin;

    public static void Register(QuestManager.QuestOrigin origin)
    {
        questOrigin = origin;
        SceneManager.AddScene("CentralPlaza", CentralPlaza);
        SceneManager.AddScene("ObservationDeck", ObservationDeck);
        SceneManager.AddScene("Pools", Pools);
    }

    static void CentralPlaza()
    {
        // KeptObjects must run before Common, because Common looks up DialogBackground, which only
        // DialogCanvas inside KeptObjects creates. Without it Find gives null and the GetComponent
        // call throws.
        KeptObjects();
        // The camera follows OL. There are two spawn points: CentralPlazaSpawn0 at x 3 and
        // CentralPlazaSpawn1 at x -24.
        Common("CentralPlaza", "OL", new Vector3(3, 0.5f, 0), new Vector3(-24, 0.5f, 0));
        // Every scene puts its two doors at x -14 and x -6. Here they lead to ObservationDeck and
        // Pools in that order.
        Door("CentralPlaza_ObservationDeck", -14);
        Door("CentralPlaza_Pools", -6);

        // A trigger floor tagged "floor", as wide as the ground (60) but 0.4 thick. It is centred
        // at y 0, the ground's top edge.
        GameObject floor = Box("Floor", new Vector3(0, 0, 0), new Vector2(60, 0.4f), true);
        floor.tag = "floor";

        // At y 0.5 the 1-high solid box rests exactly on the ground top at y 0. The Rigidbody2D
        // makes it a physics body.
        GameObject ol = Box("OL", new Vector3(0, 0.5f, 0), new Vector2(0.5f, 1), false);
        ol.AddComponent<Rigidbody2D>();
        Actor actor = ol.AddComponent<Actor>();
        actor.type = ActorType.Player;
        actor.walkVelocity = 2;
        actor.jumpVelocity = 5;
        ol.AddComponent<InputSystem.InputReceiver>();
        AnimationSystem.SpineMultiController spine = ol.AddComponent<AnimationSystem.SpineMultiController>();
        spine.actor = actor;
        spine.skeletonAnimator = ol.GetComponent<Spine.Unity.SkeletonAnimationMulti>();

        GameObject statue = new GameObject("Statue");
        MeshRenderer renderer = statue.AddComponent<MeshRenderer>();
        // The statue's one material is white, and ColorOnHover is given pure red (1, 0, 0, 1).
        renderer.materials = new Material[] { new Material { color = Color.white } };
        statue.AddComponent<ColorOnHover>().color = new Color(1, 0, 0, 1);

        GameObject melvadex = new GameObject("MelvadexChoice");
        melvadex.AddComponent<RectTransform>();
        melvadex.AddComponent<Image>();
        melvadex.AddComponent<Button>();
        melvadex.AddComponent<Melvadex.Choice>();
        Child(melvadex, "MelvadexChoiceText").AddComponent<Text>();

        GameObject quit = new GameObject("QuitButton");
        EndGame endGame = quit.AddComponent<EndGame>();
        // A click calls CloseApplication on the EndGame component of this same object.
        quit.AddComponent<Button>().onClick.AddListener(endGame.CloseApplication);
    }

    static void ObservationDeck()
    {
        KeptObjects();
        // The camera here follows the kept "Player", not OL. The spawn points are at x -26 and x
        // 0.
        Common("ObservationDeck", "Player", new Vector3(-26, 0.5f, 0), new Vector3(0, 0.5f, 0));
        Door("ObservationDeck_CentralPlaza", -14);
        Door("ObservationDeck_Pools", -6);

        // The pickup is a trigger tagged "interactable" at x -18. It carries an Item named Key
        // with a placeholder icon.
        GameObject pickup = Box("KeyPickup", new Vector3(-18, 0.5f, 0), new Vector2(0.5f, 0.5f), true);
        pickup.tag = "interactable";
        Item key = new Item();
        key.name = "Key";
        key.icon = Placeholder("KeyIcon");
        pickup.AddComponent<ItemPickup>().item = key;

        GameObject ui = new GameObject("InventoryUI");
        InventoryUI inventoryUI = ui.AddComponent<InventoryUI>();
        // The one panel is both the UI that InventoryUI toggles and the parent that holds the
        // slots.
        GameObject panel = Child(ui, "InventoryPanel");
        inventoryUI.inventoryUI = panel;
        inventoryUI.itemsParent = panel.transform;
        // Four slots, Slot0 to Slot3, each with an icon image, a remove button and a use button.
        // The remove button is stored on the slot and wired to OnRemoveButton. The use button is
        // only wired to UseItem.
        for (int i = 0; i < 4; i++)
        {
            GameObject slotObject = Child(panel, "Slot" + i);
            InventorySlot slot = slotObject.AddComponent<InventorySlot>();
            slot.icon = Child(slotObject, "Slot" + i + "Icon").AddComponent<Image>();
            slot.removeButton = Child(slotObject, "Slot" + i + "Remove").AddComponent<Button>();
            slot.removeButton.onClick.AddListener(slot.OnRemoveButton);
            Child(slotObject, "Slot" + i + "Use").AddComponent<Button>().onClick.AddListener(slot.UseItem);
        }

        new GameObject("SolutionTest").AddComponent<SolutionTest>();
    }

    static void Pools()
    {
        KeptObjects();
        // The camera follows Rita. The spawn points are at x 6 and x 10.
        Common("Pools", "Rita", new Vector3(6, 0.5f, 0), new Vector3(10, 0.5f, 0));
        Door("Pools_ObservationDeck", -14);
        Door("Pools_CentralPlaza", -6);

        GameObject rita = Box("Rita", new Vector3(6, 3, 0), new Vector2(0.5f, 0.5f), false);
        // With gravityScale 0, Rita stays at y 3 instead of falling to the ground.
        rita.AddComponent<Rigidbody2D>().gravityScale = 0;
        rita.AddComponent<Player>().normalSpeed = 2;
    }

    /// <summary>
    /// What every scene holds: the GameFunctions object, the camera, the ground and the
    /// CharacterSpawner with its positions.
    /// </summary>
    static void Common(string scene, string followed, params Vector3[] spawnPositions)
    {
        GameObject functions = new GameObject("GameFunctions");
        // This reads the Image of the DialogBackground that the canvas in KeptObjects built; see
        // the order note in CentralPlaza.
        functions.AddComponent<FunctionsSystem.GameFunctions>().dialog_background =
            GameObject.Find("DialogBackground").GetComponent<Image>();

        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        CameraFollow follow = camera.AddComponent<CameraFollow>();
        follow.playerName = followed;
        follow.offset = new Vector3(0, 0, -10);

        // The ground is solid, 60 wide and centred at y -0.5, so it spans y -1 to 0. It is the
        // only object put on GroundLayer.
        GameObject ground = Box("Ground", new Vector3(0, -0.5f, 0), new Vector2(60, 1), false);
        ground.layer = GroundLayer;

        GameObject spawner = new GameObject("CharacterSpawner");
        CharacterSpawner characterSpawner = spawner.AddComponent<CharacterSpawner>();
        // Spawn points follow the argument order: transforms[i] is the child named scene + "Spawn"
        // + i, placed at spawnPositions[i].
        characterSpawner.transforms = new Transform[spawnPositions.Length];
        for (int i = 0; i < spawnPositions.Length; i++)
        {
            GameObject position = Child(spawner, scene + "Spawn" + i);
            position.transform.position = spawnPositions[i];
            characterSpawner.transforms[i] = position.transform;
        }
    }

    /// <summary>
    /// The objects that DontDestroyOnLoad keeps: made by the first scene that loads, found
    /// again by the others.
    /// </summary>
    static void KeptObjects()
    {
        // Only the DRAMA MANAGER name is checked. If it exists, nothing below is built again, so
        // the Inspector values set here come from the first scene that loads.
        if (GameObject.Find("DRAMA MANAGER") != null)
        {
            return;
        }

        GameObject drama = new GameObject("DRAMA MANAGER");
        PlayerModel playerModel = drama.AddComponent<PlayerModel>();
        GA ga = drama.AddComponent<GA>();
        ga.PopulationSize = 16;
        ga.NumGenerations = 5;
        ga.CrossoverRate = 0.8f;
        ga.MutationRate = 0.3f;
        ga.tournamentSize = 3;
        ga.MinDistanceForSharing = 0.3f;
        ga.ShareInfluence = 2;
        DramaManager dramaManager = drama.AddComponent<DramaManager>();
        dramaManager.geneticScript = ga;
        dramaManager.PlayerModelScript = playerModel;
        dramaManager.CombinationSize = 3;
        // This is true for the Fake and Seed origins and false for Ink.
        dramaManager.start_on_load = questOrigin != QuestManager.QuestOrigin.Ink;
        drama.AddComponent<GA_Tests>();
        drama.AddComponent<CheckForDuplicates>();
        // calculateQuests gets the same PlayerModel that DramaManager holds.
        drama.AddComponent<calculateQuests>().PM = playerModel;

        GameObject questObject = new GameObject("QUEST MANAGER");
        QuestManager questManager = questObject.AddComponent<QuestManager>();
        questManager.quest_origin = questOrigin;
        questManager.activeQuestID = -1;
        questManager.num_quests_per_lvl = 10;
        questManager.num_lvl = 3;
        questManager.type_of_fake_data = 0;
        // Only the Ink origin gets the catalog built here. For Fake and Seed, questCatalog is left
        // as QuestManager sets it.
        if (questOrigin == QuestManager.QuestOrigin.Ink)
        {
            questManager.questCatalog = QuestCatalog();
        }
        questObject.AddComponent<FakeQuestGenerator>();
        CharacterPlaceManager placeManager = questObject.AddComponent<CharacterPlaceManager>();
        // Hugo is placed in CentralPlaza and Julio in ObservationDeck. Each gets, as its prefab,
        // the object that Hugo() or Julio() builds.
        placeManager.characterInstances = new CharacterInstance[] {
            new CharacterInstance("Hugo", "CentralPlaza", 0) { prefab = Hugo().transform },
            new CharacterInstance("Julio", "ObservationDeck", 0) { prefab = Julio().transform }
        };

        // DialogCanvas hands back its choice group so that the player's transform can be given to
        // it once the Player is built below.
        DialogChoiceGroup choiceGroup = DialogCanvas();

        // The player is a solid 0.5 × 1 box at x -10. With its centre at y 0.5, it rests on the
        // ground top.
        GameObject player = Box("Player", new Vector3(-10, 0.5f, 0), new Vector2(0.5f, 1), false);
        player.AddComponent<Rigidbody2D>();
        CharacterMovement movement = player.AddComponent<CharacterMovement>();
        movement.maxspeed = 4;
        movement.whatIsGroud = 1 << GroundLayer;
        // Child takes world positions. At y 0 the GroundCheck sits at the bottom edge of the
        // player box, whose centre is at y 0.5.
        movement.groundCheck = Child(player, "GroundCheck", new Vector3(-10, 0, 0)).transform;
        // The shot spawner sits 0.6 left of and 0.1 above the player's centre at (-10, 0.5), and
        // is turned 90° about z.
        movement.shotSpawner = Child(player, "PlayerShotSpawner", new Vector3(-10.6f, 0.6f, 0)).transform;
        movement.shotSpawner.rotation = Quaternion.Euler(0, 0, 90);
        movement.shot = Bullet("PlayerBullet", BulletBehaviour.bulletOwner.Player);
        movement.fireRate = 0.2f;
        choiceGroup.player = player.transform;

        new GameObject("Inventory").AddComponent<Inventory>();
    }

    static List<Quest> QuestCatalog()
    {
        // Thirteen quests, one per ink file, in this array order; each gets its own new Alignment.
        string[] stories = {
            "FindTheKey", "HelpJulio", "OpenTheDeck", "FixTheLights", "NightSwim", "DayMarket", "CalmTheCrowd",
            "FeedTheFish", "StarWatch", "RepairTheRobot", "GuardTheDoor", "CleanThePools", "MoonDance"
        };
        List<Quest> catalog = new List<Quest>();
        foreach (string story in stories)
        {
            Quest quest = new Quest();
            quest.inkAsset = Story(story);
            quest.essentials.aligment = new Alignment();
            catalog.Add(quest);
        }
        // Only the first quest, FindTheKey, gets phases: a conversation with object 101, then a
        // collection of object 7.
        catalog[0].fases.Add(Fase(Interaction.Type.Conversation, 101));
        catalog[0].fases.Add(Fase(Interaction.Type.Collection, 7));
        return catalog;
    }

    static QuestFase Fase(Interaction.Type type, int objectID)
    {
        // Each phase holds exactly one objective of the given type and object id, with a goal of
        // 1.
        QuestFase fase = new QuestFase();
        fase.objectives.Add(new QuestObjective { type = type, objectID = objectID, objectGoal = 1 });
        return fase;
    }

    static DialogChoiceGroup DialogCanvas()
    {
        GameObject canvas = new GameObject("DIALOG CANVAS");
        canvas.AddComponent<RectTransform>();
        DialogManager dialogManager = canvas.AddComponent<DialogManager>();
        canvas.AddComponent<DialogExecutioner>();
        // Both idle stories are read from the Stories folder like the quest stories; see Story.
        dialogManager.idleInkAssets = new TextAsset[] { Story("idle_1"), Story("idle_2") };

        GameObject background = Child(canvas, "DialogBackground");
        background.AddComponent<Image>();
        // The background's avatars are named after the three scenes, and the box avatar's after
        // the three characters. Each sprite is a placeholder named name + "Sprite", e.g.
        // "PoolsSprite".
        background.AddComponent<DialogBackground>().avatars = Avatars("CentralPlaza", "ObservationDeck", "Pools");

        GameObject box = Child(canvas, "DialogBox");
        box.AddComponent<Image>();
        box.AddComponent<Button>();
        DialogBox dialogBox = box.AddComponent<DialogBox>();
        GameObject header = Child(box, "DialogHeader");
        header.AddComponent<Text>();
        dialogBox.header = header.AddComponent<DialogHeader>();
        GameObject avatar = Child(box, "DialogAvatar");
        avatar.AddComponent<Image>();
        dialogBox.avatar = avatar.AddComponent<DialogAvatar>();
        dialogBox.avatar.avatars = Avatars("Rita", "Hugo", "Julio");
        dialogBox.text = Child(box, "DialogText").AddComponent<Text>();
        dialogManager.dialogBox = dialogBox;

        GameObject group = Child(canvas, "DialogChoiceGroup");
        group.AddComponent<RectTransform>();
        DialogChoiceGroup choiceGroup = group.AddComponent<DialogChoiceGroup>();
        choiceGroup.positionToCharacter = true;
        // Twelve choices, Choice0 to Choice11. Each has a RectTransform, Image, Button and a child
        // Text.
        choiceGroup.choices = new DialogChoice[12];
        for (int i = 0; i < choiceGroup.choices.Length; i++)
        {
            GameObject choice = Child(group, "Choice" + i);
            choice.AddComponent<RectTransform>();
            choice.AddComponent<Image>();
            choice.AddComponent<Button>();
            choiceGroup.choices[i] = choice.AddComponent<DialogChoice>();
            Child(choice, "Choice" + i + "Text").AddComponent<Text>();
        }
        dialogManager.dialogChoiceGroup = choiceGroup;

        // The Close button calls ReturnToGame on this canvas's DialogManager.
        Child(canvas, "Close").AddComponent<Button>().onClick.AddListener(dialogManager.ReturnToGame);
        return choiceGroup;
    }

    static GameObject Hugo()
    {
        GameObject hugo = Box(GameObject.CreatePrefab("Hugo"), Vector3.zero, new Vector2(1, 2), true);
        hugo.tag = "npc";
        hugo.AddComponent<NPCBehaviour>();
        return hugo;
    }

    /// <summary>
    /// An NPC that fights back: a wide "npc" trigger, a "hitbox" child and its own bullets.
    /// </summary>
    static GameObject Julio()
    {
        // Julio's own trigger is 8 wide, while his "hitbox" child is 1 wide. Both are centred on
        // him at the origin.
        GameObject julio = Box(GameObject.CreatePrefab("Julio"), Vector3.zero, new Vector2(8, 2), true);
        julio.tag = "npc";
        NPCBehaviour npc = julio.AddComponent<NPCBehaviour>();
        GameObject hitbox = Box(Child(julio, "hitbox"), Vector3.zero, new Vector2(1, 2), true);
        hitbox.tag = "hitbox";
        // The spawner sits 0.8 right and 0.6 up from Julio and is turned -90°, the opposite of the
        // player's 90°.
        npc.shotSpawner = Child(julio, "JulioShotSpawner", new Vector3(0.8f, 0.6f, 0)).transform;
        npc.shotSpawner.rotation = Quaternion.Euler(0, 0, -90);
        npc.shot = Bullet("JulioBullet", BulletBehaviour.bulletOwner.NPC_Human);
        npc.fireRate = 0.5f;
        return julio;
    }

    /// <summary>
    /// A door named Origin_Destination: an NPC that talks when closed and leads on when open.
    /// </summary>
    static void Door(string name, float x)
    {
        // Centred at y 1 with height 2, the door trigger spans y 0 to 2, standing on the ground
        // top.
        GameObject door = Box(name, new Vector3(x, 1, 0), new Vector2(1, 2), true);
        door.tag = "npc";
        door.AddComponent<Door>();
    }

    static GameObject Bullet(string name, BulletBehaviour.bulletOwner owner)
    {
        GameObject bullet = Box(GameObject.CreatePrefab(name), Vector3.zero, new Vector2(0.2f, 0.2f), true);
        Rigidbody2D body = bullet.AddComponent<Rigidbody2D>();
        // Without gravity a bullet keeps a straight path, and rgd points to this same body.
        body.gravityScale = 0;
        BulletBehaviour behaviour = bullet.AddComponent<BulletBehaviour>();
        behaviour.rgd = body;
        behaviour.speed = 10;
        behaviour.ammunitionType = owner;
        return bullet;
    }

    static GameObject Box(string name, Vector3 position, Vector2 size, bool trigger)
    {
        return Box(new GameObject(name), position, size, trigger);
    }

    /// <summary>
    /// This overload lets objects that already exist, such as prefabs and children, get a collider
    /// too. The position is set as a world position, and the same object is returned.
    /// </summary>
    static GameObject Box(GameObject gameObject, Vector3 position, Vector2 size, bool trigger)
    {
        gameObject.transform.position = position;
        BoxCollider2D collider = gameObject.AddComponent<BoxCollider2D>();
        collider.size = size;
        collider.isTrigger = trigger;
        return gameObject;
    }

    static GameObject Child(GameObject parent, string name, Vector3 position = default(Vector3))
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        // The position is set after parenting, so it is a world position. The default is the world
        // origin, not the parent's position, so DialogBox's children sit at (0, 0, 0).
        child.transform.position = position;
        return child;
    }

    static Avatar[] Avatars(params string[] names)
    {
        Avatar[] avatars = new Avatar[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            avatars[i] = new Avatar { name = names[i], sprite = Placeholder(names[i] + "Sprite") };
        }
        return avatars;
    }

    static Sprite Placeholder(string name)
    {
        Sprite sprite = new Sprite();
        sprite.name = name;
        return sprite;
    }

    static TextAsset Story(string name)
    {
        // Reads name + ".ink" as raw ink text from a Stories folder beside the executable. A
        // missing file throws while the scene is built.
        TextAsset asset = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Stories", name + ".ink")));
        asset.name = name;
        return asset;
    }
}
