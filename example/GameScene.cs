// The host's part: builds in code what the engine's scene file holds, as the engine would load it.
// Art is blank: plain objects with colliders where the game needs them.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using ValriTo.ImmotionRoom.LittleBoots.Avateering.Skeletals;
using ValriTo.ImmotionRoom.LittleBoots.Avateering.Uma;
using ValriTo.ImmotionRoom.LittleBoots.SkeletalTracking.TrackingServiceManagement;
using ValriTo.ImmotionRoom.LittleBoots.VR.Girello;
using ValriTo.ImmotionRoom.LittleBoots.VR.PlayerController;
using Valrito.ToachMove;

namespace Valrito.ToachMove.Example
{
    /// <summary>
    /// Each Build makes a fresh set of root objects through Make and connects them by assigning
    /// fields. GameManager is made last, so every reference it takes already exists.
    /// </summary>
    public static class GameScene
    {
        /// <summary>
        /// Load uses this one string both to register the builder and to load it, so the two must
        /// stay equal.
        /// </summary>
        public const string Name = "ToachMove";

        /// <summary>
        /// Registers the scene under its name, so that the game's restart builds it again, and loads it.
        /// </summary>
        public static void Load()
        {
            // The registered lambda passes false, so a scene built under this name has phantoms
            // and portals, never tron candies.
            SceneManager.RegisterScene(Name, () => Build(false));
            SceneManager.LoadScene(Name);
        }

        /// <summary>
        /// Builds the scene. With tronCandies the enemies are tron candies that fly in from the mother
        /// starships, with no portals.
        /// </summary>
        public static void Build(bool tronCandies)
        {
            Transform prefabs = Make("Prefabs", null).transform;
            // With the root inactive, every object made under it (trails, portals, flames, the
            // death effect, the enemy and bonus prefabs) is inactive in the hierarchy and serves
            // only as a template.
            prefabs.gameObject.SetActive(false);

            var tracking = Make("TrackingService", null).AddComponent<TrackingServiceManagerBasic>();
            // The game area is 4 by 3 by 4, the same numbers given below to the room's fallback
            // scale and to the slot grids of enemies and bonuses.
            tracking.TrackingServiceEnvironment.SceneDescriptor.GameArea.Size.X = 4;
            tracking.TrackingServiceEnvironment.SceneDescriptor.GameArea.Size.Y = 3;
            tracking.TrackingServiceEnvironment.SceneDescriptor.GameArea.Size.Z = 4;
            tracking.TrackingServiceEnvironment.DataSources.AddRange(new[] { "Sensor1", "Sensor2", "Sensor3" });

            // Every gaze element finds this manager with FindObjectOfType in its Start and reads
            // LookedElement each frame, so it must exist before the menu starts.
            Make("GazeInteraction", null).AddComponent<GazeInteractionManager>();

            // The room stands on the floor; its size is the game area's.
            var room = Make("GameRoom", null).AddComponent<DimAsGameArea>();
            // The fallback repeats the game area's 4, 3, 4.
            room.FallbackScale = new Vector3(4, 3, 4);
            room.ProportionalScaleObjects = new[] { Make("RoomLogo", room.transform) };

            // The player is built before the menu and the managers, and the room before the menu,
            // because BuildMenu wires the wall attacher to the room.
            BuildPlayer(prefabs);
            GameMenu menu = BuildMenu(room);

            var scores = Make("Scores", null).AddComponent<ScoresManager>();
            // The score list is written to this TextMesh on the same object, which the example
            // prints at the end.
            scores.ScoresText = scores.gameObject.AddComponent<TextMesh>();

            // Time remaining starts inactive; StartGame activates it and resets it, and the
            // example takes its activation as the sign that a game has begun.
            var time = Make("TimeRemaining", null, false).AddComponent<TimeRemainingManager>();
            // Child order matters: the example reads the notice text as child 0 of child 0, and
            // the final score as child 1 of child 1, which is the Subtitle of EndPanel.
            Transform notice = Make("Notice", time.transform).transform;
            notice.gameObject.AddComponent<Image>();
            Make("Text", notice).AddComponent<Text>();
            Make("Icon", notice).AddComponent<Image>();
            Transform end = Make("EndPanel", time.transform).transform;
            end.gameObject.AddComponent<Image>();
            Make("Title", end).AddComponent<Text>().text = "Game over";
            Make("Subtitle", end).AddComponent<Text>();

            // The death effect sits under the inactive prefab root and is handed to every enemy
            // and bonus as their DeathEffectPrefab.
            var deathEffect = Make("DeathEffect", prefabs).AddComponent<DeathEffect>();
            deathEffect.DeathAudio = new AudioClip();
            deathEffect.DeathPortal = Make("DeathPortal", prefabs);
            // Both TextMesh objects are children of the effect, where the example reads the score
            // and multiplier of each kill.
            deathEffect.ScoreVisualizer = Make("Score", deathEffect.transform).AddComponent<TextMesh>();
            deathEffect.ScoreMultiplierVisualizer = Make("Multiplier", deathEffect.transform).AddComponent<TextMesh>();
            deathEffect.ShowTime = 2;

            // Enemies start inactive: StartGame activates them, GameOver deactivates them, and the
            // example plays for as long as they are active.
            var enemies = Make("Enemies", null, false).AddComponent<EnemiesManager>();
            enemies.SpawnTime = new Vector2(2, 4);
            enemies.GameAreaDim = room;
            enemies.GameAreaSlots = new Vector3Int(4, 3, 4);
            enemies.SpawningHeightMaterials = new[] { Colored(Color.green), Colored(Color.yellow), Colored(Color.red), Colored(Color.white) };
            enemies.SpawningHeightTrails = new[] { Make("LowTrail", prefabs), Make("MidTrail", prefabs), Make("HighTrail", prefabs) };
            // For tron candies the portal array is empty rather than null.
            enemies.Portals = tronCandies ? new GameObject[0] : new[] { Make("LowPortal", prefabs), Make("MidPortal", prefabs), Make("HighPortal", prefabs) };
            // There is one generation entry with three slots, indexed by height 0 to 2. Unlike
            // bonuses, each slot gets its own prefab object, so there are three separately made
            // enemies with the same name.
            enemies.SpawnableEnemies = new[] { new EnemyGenerationData { Enemy = new SimpleEnemy[3] } };
            for (int height = 0; height < 3; height++)
                enemies.SpawnableEnemies[0].Enemy[height] = tronCandies ?
                    (SimpleEnemy)MakeEnemy<TronCandyEnemy>("TronCandy", prefabs, deathEffect) :
                    MakeEnemy<PhantomEnemy>("Phantom", prefabs, deathEffect);

            // Bonuses follow the same pattern as the enemies, also starting inactive until
            // StartGame.
            var bonuses = Make("Bonuses", null, false).AddComponent<BonusesManager>();
            bonuses.SpawnTime = new Vector2(4, 8);
            bonuses.GameAreaDim = room;
            bonuses.GameAreaSlots = new Vector3Int(4, 3, 4);
            bonuses.Portal = Make("BonusPortal", prefabs);
            // Each entry is an enemy carrying a bonus component; the example recognises bonuses by
            // that component.
            bonuses.SpawnableBonuses = new[]
            {
                MakeBonus<BiggerPlayerBonus>(prefabs, deathEffect),
                MakeBonus<DoubleScoreBonus>(prefabs, deathEffect),
                MakeBonus<EnemyRageBonus>(prefabs, deathEffect),
                MakeBonus<RampageBonus>(prefabs, deathEffect)
            };

            Transform ships = Make("MotherStarships", null).transform;
            for (int i = 0; i < 3; i++)
            {
                var ship = Make("MotherStarship", ships).AddComponent<MotherStarship>();
                // With i from 0 to 2 the starting angles are 0, 120 and 240, spacing the three
                // ships evenly around the point 12 above the origin.
                ship.StartingAngle = 120 * i;
                ship.RevolvingOrigin = new Vector3(0, 12, 0);
                ship.Distance = 30;
            }
            // The manager is added only after its three ships exist as children.
            ships.gameObject.AddComponent<MotherStarshipsManager>();

            var game = Make("GameManager", null).AddComponent<GameManager>();
            game.Menu = menu;
            game.Enemies = enemies;
            game.Bonuses = bonuses;
            game.TimeRemaining = time;
            game.Scores = scores;
        }

        /// <summary>
        /// The player: controller, character controller and, as children, the VR reference frame with
        /// the head camera, the avatars and the virtual girello.
        /// </summary>
        static void BuildPlayer(Transform prefabs)
        {
            GameObject playerObject = Make("Player", null);
            var controller = playerObject.AddComponent<IroomPlayerController>();
            controller.CharController = playerObject.AddComponent<CharacterController>();
            controller.CharController.height = 1.8f;
            // With height 1.8 and centre 0.9, the capsule runs from 0 at the feet to 1.8, just
            // above the 1.7 head.
            controller.CharController.center = new Vector3(0, 0.9f, 0);
            // Body.Stand and Body.Reach find the avatarers among this Player's children, so the
            // avatars must stay under playerObject.
            playerObject.AddComponent<Player>().FlamesPrefab = Make("Flames", prefabs);

            Transform vrFrame = Make("VRReferenceFrame", playerObject.transform).transform;
            GameObject head = Make("Head", vrFrame);
            // Camera.main returns the camera tagged MainCamera; gaze raycasts and Body.LookAt both
            // rely on this head.
            head.tag = "MainCamera";
            // The head stands at the same height as the standing pose's Head joint.
            head.transform.localPosition = new Vector3(0, Body.HeadHeight, 0);
            head.AddComponent<Camera>();
            head.AddComponent<Bloom>();

            Transform avatarParent = Make("AvatarParent", playerObject.transform).transform;
            // Both avatars hang under MainAvatar, so Body moves the joints of both at once.
            controller.MainAvatar = Make("MainAvatar", avatarParent);
            GameObject female = Make("FemaleAvatar", controller.MainAvatar.transform);
            Make("FemaleModel", female.transform);
            female.AddComponent<UmaBodyAvatarer>();
            GameObject male = Make("MaleAvatar", controller.MainAvatar.transform);
            Make("Skeleton", male.transform);
            Make("MaleModel", male.transform);
            male.AddComponent<SkeletalBodyAvaterer>();

            Make("Girello", playerObject.transform).AddComponent<TrackingServiceVirtualGirello>();
        }

        /// <summary>
        /// The wall menu: 0 start button, 1 options button, 2 options panel, 3 restart button, 4 restart
        /// countdown panel. The buttons stand on the floor, as tall as the room.
        /// </summary>
        static GameMenu BuildMenu(DimAsGameArea room)
        {
            GameObject menuObject = Make("Menu", null);
            var menu = menuObject.AddComponent<GameMenu>();
            menuObject.AddComponent<MenuRoomWallAttacher>().GameRoom = room;

            // SetParent adds each child last, so the order of these Make calls sets the menu
            // indices the example uses: start 0, options 1, options panel 2.
            GameObject start = Make("StartButton", menu.transform);
            var startAnimation = start.AddComponent<GazeGrowMaterialAnimation>();
            startAnimation.IdleMaterial = Colored(Color.white);
            startAnimation.LookedMaterial = Colored(Color.yellow);
            startAnimation.ActivatedMaterial = Colored(Color.green);
            startAnimation.RenderersAffected = new[] { start.AddComponent<Renderer>() };
            MakeButton<GazeButton>(start, "Start").OnActivated.AddListener(menu.OnEvocateButtonClicked);

            GameObject options = Make("OptionsButton", menu.transform);
            options.AddComponent<GazeAnimatedModelAnimation>().AnimatorController = Make("Model", options.transform).AddComponent<Animator>();
            MakeButton<GazeButton>(options, "Options").OnActivated.AddListener(menu.OnOptionsButtonClicked);

            // The panel starts inactive, so the Start of its inputs, with their first
            // OnValueChanged, runs only once it is shown.
            GameObject panel = Make("OptionsPanel", menu.transform, false);
            // The inputs run along the side wall at z = -1.2, -0.6, 0.3 and 0.9, all at local
            // height 1.7 - 1.25 = 0.45. The name box comes before the time box, the order in which
            // the example finds them.
            MakeInput<GazeTextBox>(panel, "NameBox", -1.2f, menu.OnUserNameChanged).DefaultText = "Player";
            MakeInput<GazeTextBox>(panel, "GameTimeBox", -0.6f, menu.OnGameTimeChanged).DefaultText = "120";
            // Male starts on and Female off, and each element reports its state to the menu at
            // Start.
            MakeInput<GazeInteractibleInputElement>(panel, "Male", 0.3f, menu.OnMalePlayerSexChanged).IsActive = true;
            MakeInput<GazeInteractibleInputElement>(panel, "Female", 0.9f, menu.OnFemalePlayerSexChanged);
            GameObject clear = Make("ClearScoresButton", panel.transform);
            clear.AddComponent<GazeGrowingAnimation>();
            MakeButton<GazeButton>(clear, "Clear scores", 0.4f).OnActivated.AddListener(menu.OnClearScoresButtonClicked);
            // The 0.4-tall clear button's box runs from 0 to 0.4 above this point, which is at
            // height 0.45, 1.5 along the wall.
            clear.transform.localPosition = new Vector3(0, Body.HeadHeight - 1.25f, 1.5f);

            GameObject restart = Make("RestartButton", menu.transform);
            restart.AddComponent<GazeAnimatedModelAnimation>().AnimatorController = Make("Model", restart.transform).AddComponent<Animator>();
            MakeButton<PushableButton>(restart, "Restart").OnActivated.AddListener(menu.OnRestartButtonClicked);

            GameObject countdown = Make("RestartPanel", menu.transform, false);
            Make("Countdown", Make("Frame", countdown.transform).transform).AddComponent<TextMesh>();
            return menu;
        }

        /// <summary>
        /// A button of the wall: a box collider, the button with its label, and a child TextMesh.
        /// </summary>
        static T MakeButton<T>(GameObject button, string label, float height = 3) where T : GazeButton
        {
            var collider = button.AddComponent<BoxCollider>();
            // Centring the box at height / 2 puts its bottom on the button's origin: the default 3
            // spans 0 to 3, matching the room's height.
            collider.size = new Vector3(1, height, 0.1f);
            collider.center = new Vector3(0, height / 2, 0);
            Make("Label", button.transform).AddComponent<TextMesh>();
            var element = button.AddComponent<T>();
            element.Label = label;
            return element;
        }

        /// <summary>
        /// An input element of the options panel, on the side wall at eye height, wired to its handler.
        /// </summary>
        static T MakeInput<T>(GameObject panel, string name, float z, UnityAction<GazeInteractibleInputElement> onValueChanged) where T : GazeInteractibleInputElement
        {
            GameObject input = Make(name, panel.transform);
            input.transform.localPosition = new Vector3(0, Body.HeadHeight - 1.25f, z);
            // The box is thin along x, so it faces sideways from the side wall.
            input.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.4f, 0.4f);
            Make("Text", input.transform).AddComponent<TextMesh>();
            var element = input.AddComponent<T>();
            element.OnValueChanged.AddListener(onValueChanged);
            return element;
        }

        /// <summary>
        /// An enemy prefab: the enemy, a renderer and a child collider that forwards the hits to it.
        /// </summary>
        static T MakeEnemy<T>(string name, Transform prefabs, DeathEffect deathEffect) where T : SimpleEnemy
        {
            GameObject enemyObject = Make(name, prefabs);
            Renderer body = enemyObject.AddComponent<Renderer>();
            body.material = Colored(Color.white);
            var enemy = enemyObject.AddComponent<T>();
            // Room for the biggest dimension, twice the prefab's size.
            enemy.BoundingBox = new Bounds(Vector3.zero, 0.8f * Vector3.one);
            enemy.DeathEffectPrefab = deathEffect;

            // HitArea is the enemy's first child; the example moves a hand or ankle to child 0's
            // position to hit it.
            GameObject hitArea = Make("HitArea", enemyObject.transform);
            var collider = hitArea.AddComponent<SphereCollider>();
            // As a trigger the sphere detects contact without blocking; SendCollisionToGameObject
            // forwards the hit to the enemy object.
            collider.isTrigger = true;
            collider.radius = 0.2f;
            hitArea.AddComponent<SendCollisionToGameObject>().CollisionInterestedObject = enemyObject;

            var tronCandy = enemy as TronCandyEnemy;
            if (tronCandy != null)
                tronCandy.ColoredParts = new[] { body };
            return enemy;
        }

        /// <summary>
        /// A bonus prefab, the same at the three heights: an enemy that carries the bonus.
        /// </summary>
        static EnemyGenerationData MakeBonus<T>(Transform prefabs, DeathEffect deathEffect) where T : GameBonus
        {
            // The bonus object is named after the bonus type. The same object fills all three
            // height slots, so a bonus looks the same at every height.
            SimpleEnemy bonus = MakeEnemy<SimpleEnemy>(typeof(T).Name, prefabs, deathEffect);
            bonus.Score = 100;
            bonus.InteractableTime = 5;
            bonus.gameObject.AddComponent<T>();
            return new EnemyGenerationData { Enemy = new[] { bonus, bonus, bonus } };
        }

        static Material Colored(Color color)
        {
            // Each call makes a new material, so nothing built here shares one.
            return new Material { color = color };
        }

        static GameObject Make(string name, Transform parent, bool active = true)
        {
            var gameObject = new GameObject(name);
            // The active flag is set before parenting. SetParent with false keeps the default
            // local transform, so a child starts at its parent's origin; with a null parent the
            // object stays at the root.
            gameObject.SetActive(active);
            if (parent != null)
                gameObject.transform.SetParent(parent, false);
            return gameObject;
        }
    }
}
