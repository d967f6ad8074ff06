// Stand-in for the engine's scene loading: the scenes were not committed, so this code creates each scene's root objects
// (what the scene files would hold), lets EngineLoop.FillPlaceholders() complete the references nobody wrote, and only then
// activates the roots, as a scene load makes every reference whole before any Awake runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using MenuSystem;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Host
{
    public static class Scenes
    {
        /// <summary>
        /// Where save data lives when no --data DIR is given: LocalApplicationData/GameHost (~/.local/share/GameHost on Linux).
        /// </summary>
        public static string DefaultDataDir
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                    Environment.SpecialFolderOption.DoNotVerify), "GameHost");
            }
        }

        /// <summary>
        /// Scene 0: GameInit, which initializes the services and asks for scene 1; the handler builds it at the end of that frame.
        /// </summary>
        public static void LoadGame(string dataDir)
        {
            Prepare(dataDir);
            List<GameObject> roots = new List<GameObject>();
            NewRoot("GameInit", roots).AddComponent<GameInit>();
            Activate(roots);
        }

        /// <summary>
        /// The level editor scene on its own.
        /// </summary>
        public static void LoadEditor(string dataDir)
        {
            Prepare(dataDir);
            BuildEditor();
        }

        private static void Prepare(string dataDir)
        {
            Directory.CreateDirectory(dataDir);
            EngineLoop.DataPath = dataDir;
            EngineLoop.LoadSceneHandler = LoadScene;
        }

        private static void LoadScene(int index)
        {
            if (index == 1)
            {
                BuildGame();
            }
            else
            {
                Debug.LogError("The host has no scene " + index);
            }
        }

        /// <summary>
        /// Scene 1: the main camera with the border zones, Main, the MenuManager with every registered menu, the themed background
        /// and the scene-only components.
        /// </summary>
        private static void BuildGame()
        {
            List<GameObject> roots = new List<GameObject>();

            Camera camera = NewCamera(roots);
            camera.gameObject.AddComponent<Grayscale>();
            AddBorderZone(camera.transform, "BorderLeft", -7f);
            AddBorderZone(camera.transform, "BorderRight", 7f);

            Main main = NewRoot("Main", roots).AddComponent<Main>();

            // Main.Start must run before MenuManager.Start, which presents the main menu from the pools Main's systems fill.
            MenuManager menuManager = NewRoot("MenuManager", roots).AddComponent<MenuManager>();
            main.menuManager = menuManager;
            Menu mainMenu = AddMenu<MainMenu>(menuManager, MenuType.Main, false, "StarText");
            // The menus that play their star animations (GetComponent<Animator>()) carry an Animator, as in the scene.
            mainMenu.gameObject.AddComponent<Animator>();
            AddModeSelector((MainMenu)mainMenu);
            AddMenu<InGameMenu>(menuManager, MenuType.InGame, false, "ScoreText", "HighScoreText", "StarText");
            AddMenu<InGameSpeedMenu>(menuManager, MenuType.InGameSpeed, false, "StarText");
            AddMenu<EndScreen>(menuManager, MenuType.EndlessGameOver, false, "StarText").gameObject.AddComponent<Animator>();
            ChallengeMenu challengeMenu = (ChallengeMenu)AddMenu<ChallengeMenu>(menuManager, MenuType.Challenge, false, "StarText");
            challengeMenu.gameObject.AddComponent<Animator>();
            // The classic and hard tabs call ChangeSelectedType(0|1) from their OnClick in the scene.
            challengeMenu.normalModeTabButton = AddTab(challengeMenu, "normalModeTabButton", 0);
            challengeMenu.hardModeTabButton = AddTab(challengeMenu, "hardModeTabButton", 1);
            AddMenu<ChallengeInGameMenu>(menuManager, MenuType.ChallengeInGame, false, "StarText");
            AddMenu<LevelCompletedMenu>(menuManager, MenuType.LevelCompleted, false, "StarText");
            AddMenu<LevelFailedMenu>(menuManager, MenuType.LevelFailed, false);
            SkinShopMenu skinShop = (SkinShopMenu)AddMenu<SkinShopMenu>(menuManager, MenuType.SkinShop, false, "StarText");
            // The skin popup opens when a skin is tapped (SkinShopMenu), so the scene has it hidden.
            skinShop.SkinPopup = new GameObject("SkinPopup");
            skinShop.SkinPopup.SetActive(false);
            skinShop.SkinPopup.transform.SetParent(skinShop.transform);
            AddMenu<PauseMenu>(menuManager, MenuType.Pause, true);
            AddMenu<SettingsMenu>(menuManager, MenuType.Settings, true);
            AddMenu<RemoveAdsMenu>(menuManager, MenuType.RemoveAds, true);
            AddMenu<CustomPopupMenu>(menuManager, MenuType.CustomPopup, true);
            AddMenu<CreditsMenu>(menuManager, MenuType.Credits, true);
            AddMenu<RVPopupMenu>(menuManager, MenuType.RVPopup, true);
            SetField(menuManager, typeof(MenuManager), "_rootMenu", mainMenu);

            // These popups have no MenuType, so the MenuManager cannot register them (its dictionary is keyed by type); they
            // stay hidden beside it.
            NewChild<NoVideoAvailablePopup>(null);
            NewChild<ShareScreenMenu>(null);

            GameObject background = NewRoot("Background", roots);
            background.AddComponent<Image>();
            background.AddComponent<ThemeElement>().type = ThemeElementType.Background;

            // Scene-only components: no code creates them and no field refers to them.
            NewRoot("GameIconController", roots).AddComponent<GameIconController>();
            NewRoot("GameServiceLoginController", roots).AddComponent<GameServiceLoginController>();
            NewRoot("LevelManager", roots).AddComponent<LevelManager>();
            NewRoot("LevelPack", roots).AddComponent<LevelPack>();

            Activate(roots);
        }

        /// <summary>
        /// The level editor scene: LevelEditor with the piece and objective prefabs, the two palette tabs and the challenge generator.
        /// </summary>
        private static void BuildEditor()
        {
            List<GameObject> roots = new List<GameObject>();
            NewCamera(roots);

            LevelEditor editor = NewRoot("LevelEditor", roots).AddComponent<LevelEditor>();
            editor.piecePrefabs = LoadPrefabs("Prefabs/Piece{0}Prefab", 7);
            editor.objectivePrefabs = LoadPrefabs("Prefabs/Target{0}Prefab", 2);

            // The palette button is a prefab asset in the editor project; here its template sits under an inactive root, so it is
            // no button of the scene itself while its clones come out active.
            GameObject assets = new GameObject("Assets");
            assets.SetActive(false);
            GameObject buttonPrefab = new GameObject("PaletteButton");
            buttonPrefab.transform.SetParent(assets.transform);
            buttonPrefab.AddComponent<RectTransform>();
            buttonPrefab.AddComponent<Image>();

            NewRoot("PieceTab", roots).AddComponent<PieceTab>().buttonPrefab = buttonPrefab;
            NewRoot("ObjectiveTab", roots).AddComponent<ObjectiveTab>().buttonPrefab = buttonPrefab;
            NewRoot("GenerateChallenge", roots).AddComponent<GenerateChallenge>();

            Activate(roots);
        }

        private static Camera NewCamera(List<GameObject> roots)
        {
            GameObject cameraObject = NewRoot("Main Camera", roots);
            cameraObject.tag = "MainCamera";
            cameraObject.transform.position = new Vector3(0, GameConfig.INITIAL_CAMERA_POSY, -10);
            Camera camera = cameraObject.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = GameConfig.CAMERA_SIZE;
            return camera;
        }

        /// <summary>
        /// A trigger zone beside the view that moves with the camera: a target that falls off the side enters it (game over),
        /// a piece that falls through it leaves it (fallen).
        /// </summary>
        private static void AddBorderZone(Transform camera, string name, float x)
        {
            GameObject zone = new GameObject(name);
            zone.transform.SetParent(camera);
            zone.transform.localPosition = new Vector3(x, 0, 0);
            BoxCollider2D box = zone.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(4, 3 * GameConfig.CAMERA_SIZE);
            zone.AddComponent<Border>();
        }

        /// <summary>
        /// A menu under the MenuManager. The texts the menu counts up through AnimatedText carry it from the start, so it wakes
        /// with its menu, as in the scene (a placeholder would get it only when first asked, maybe while hidden).
        /// </summary>
        private static Menu AddMenu<T>(MenuManager menuManager, MenuType type, bool isOverlay, params string[] animatedTexts) where T : Menu
        {
            T menu = NewChild<T>(menuManager.transform);
            // A UI object: its placeholders get a RectTransform from the start, so a Transform the code keeps stays in the scene.
            menu.gameObject.AddComponent<RectTransform>();
            SetField(menu, typeof(Menu), "_type", type);
            SetField(menu, typeof(Menu), "_isOverlay", isOverlay);
            foreach (string field in animatedTexts)
            {
                GameObject text = new GameObject(field);
                text.transform.SetParent(menu.transform);
                typeof(T).GetField(field).SetValue(menu, text.AddComponent<Text>());
                text.AddComponent<AnimatedText>();
            }
            return menu;
        }

        /// <summary>
        /// The endless mode selector in its container, which the main menu shows once the tutorial is done. Its panel is a canvas
        /// strip over world x -2.7..2.7 (the range in which the indicator follows the pointer), 120 canvas units a world unit as on
        /// the 1080-pixel-wide screen, with its left edge as the indicator's anchor: the indicator's anchored x counts its pages.
        /// </summary>
        private static void AddModeSelector(MainMenu menu)
        {
            menu.ModeContainer = new GameObject("ModeContainer");
            menu.ModeContainer.transform.SetParent(menu.transform);
            GameObject panel = new GameObject("ModePanel");
            RectTransform panelRect = panel.AddComponent<RectTransform>();
            panelRect.SetParent(menu.ModeContainer.transform);
            panelRect.sizeDelta = new Vector2(648, 100);
            panelRect.localScale = Vector3.one / 120f;
            panelRect.position = new Vector3(-2.7f, 0, 0);
            GameObject indicator = new GameObject("ModeSelectionIndicator");
            indicator.AddComponent<RectTransform>().SetParent(panelRect, false);
            menu.ModeSelectionIndicator = indicator.AddComponent<ModeSelectionIndicator>();
            menu.ModeSelectionIndicator.panel = panelRect;
        }

        private static Button AddTab(ChallengeMenu menu, string name, int type)
        {
            GameObject tab = new GameObject(name);
            tab.transform.SetParent(menu.transform);
            tab.AddComponent<Image>();
            Button button = tab.AddComponent<Button>();
            button.onClick.AddListener(() => menu.ChangeSelectedType(type));
            return button;
        }

        /// <summary>
        /// An inactive object named after its component, under parent or as a root; menus show only when presented.
        /// </summary>
        private static T NewChild<T>(Transform parent) where T : Component
        {
            GameObject gameObject = new GameObject(typeof(T).Name);
            gameObject.SetActive(false);
            if (parent != null)
            {
                gameObject.transform.SetParent(parent);
            }
            return gameObject.AddComponent<T>();
        }

        /// <summary>
        /// Roots are created inactive so no Awake runs before the scene is complete.
        /// </summary>
        private static GameObject NewRoot(string name, List<GameObject> roots)
        {
            GameObject gameObject = new GameObject(name);
            gameObject.SetActive(false);
            roots.Add(gameObject);
            return gameObject;
        }

        private static void Activate(List<GameObject> roots)
        {
            EngineLoop.FillPlaceholders();
            foreach (GameObject root in roots)
            {
                root.SetActive(true);
            }
        }

        private static GameObject[] LoadPrefabs(string pathFormat, int count)
        {
            GameObject[] prefabs = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                prefabs[i] = Resources.Load<GameObject>(string.Format(pathFormat, i));
            }
            return prefabs;
        }

        /// <summary>
        /// Sets a serialized private field, as the scene file would.
        /// </summary>
        private static void SetField(object target, Type declaringType, string field, object value)
        {
            declaringType.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
