/*
 * Maps each ResourceId to a path under a Resources folder and loads assets by that path, returning
 * null when the id is Invalid or unmapped, or when the asset cannot be loaded as the requested
 * type. The lookups and loads are static and need no instance, but unload_unused_assets_next_frame
 * runs its coroutine on the instance that Awake stored, so a live component must have awakened
 * first. A busy flag folds repeated unload requests into one unload per wait. An editor-only check
 * loads every id as a GameObject, logs the gaps, and then schedules an unload to release what it
 * loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Legacy
{
    public class ResourceManager : MonoBehaviour
    {
        /// <summary>
        /// Ids are grouped into numeric ranges by category: 9xxx puzzle UI, 11xxx casino puzzle
        /// items, 30xxx general screens, 32xxx bonus buttons and FTUE popups, 45xxx machines. Here
        /// the numbers are only keys. A new id needs a matching RESOURCE_NAMES entry, or lookups
        /// return null and the debug pass logs it.
        /// </summary>
        public enum ResourceId
        {
            /// <summary>
            /// Zero is reserved, and default(ResourceId) equals it; resource_id_to_path and the
            /// debug pass both treat Invalid as having no path.
            /// </summary>
            Invalid = 0,

            // Misc UI
            UIPrizePuzzleMenuBar = 9001,
            UIPuzzleBoardFrame = 9002,
            UIPuzzleMenuBar = 9003,

            // Dailies and puzzles
            UIPuzzleCarnivalScrollBase = 9100,
            UIPuzzleCasinoScrollBase = 9101,

            // Carnival 
            UIPuzzleCarnivalA = 9200,
            UIPuzzleCarnivalB = 9201,
            UIPuzzleCarnivalC = 9202,
            UIPuzzleCoinDozer = 9203,
            UIPuzzleFrogToss = 9204,
            UIPuzzleHorseFrenzy = 9205,
            UIPuzzlePaplinko = 9206,
            UIPuzzlePrizeClaw = 9207,
            UIPuzzleSongz = 9208,
            UIPuzzleMoviez = 9209,
            UIPuzzlePrizeClawTwo=9210,

            // Casino
            UIPuzzleCasinoMapA = 9300,
            UIPuzzleBlackjack = 9301,
            UIPuzzleSlots = 9302,
            UIPuzzleRoulette = 9303,
            UIPuzzlePoker = 9304,
            UIPuzzleCraps = 9305,

            // Casino Puzzle Prefabs
            CasinoMapAMagician = 11100,
            CasinoMapACoaster = 11101,
            CasinoMapAPiano = 11102,

            // NGUI prefabs - general
            InfoScreen                  = 30000,
            ExitScreen                  = 30001,

            // Main HUD
            ResourceBar                 = 30005,

            // Bonus Items
            BonusItemsScreen            = 30010,

            CollectionInfoWidget        = 30017,
            CollectionManagerDialog     = 30018,

            PrizeScreenDialogCasino     = 30019,
            
            MachineSelectionScrollBase  = 30022,

            BonusItemConfirmationDialog = 30026,
            CasinoInfoScreen            = 30029,
            WelcomeDialog               = 30030,
            NewMachinesAddedDialog      = 30031,
            PickADozerDialog            = 30032,
            ChipDozerUnlockedDialog     = 30033,
            CollectionInfoWidgetCasino  = 30034,
            RemoveAdsInterstitial       = 30038,
            VideoNotReady               = 30042,
            
            MysteryBoxRewardDialog      = 30044,
            
            // Main HUD
            MainHUDRedBrickV2           = 30047,
            MainHUDCasinoV2             = 30048,
            
            // FTUE popups
            FtueSection01Popup = 32200,
            FtueSection02Popup = 32201,
            FtueSection03Popup = 32202,
            CoinShopSectionPopup = 32203,
            FTUEChipDozerPopup = 32204,
            PromptYouHaveCoins = 32205,
            FtueSection04Popup = 32206,
            
            // Bonus Item Dialog Buttons:
            PrizeBoxBonusDialogButton  = 32000,
            GiftCoinsBonusDialogButton = 32001,
            CoinWallsBonusDialogButton = 32002,

            // Secondary Bonus Dialog Buttons.
            CoinWallsConfirmationButton  = 32100,
            GiantCoinConfirmationButton  = 32101,
            PrizeBoxConfirmationButton   = 32102,
            GiftCoinsConfirmationButton  = 32103,
            CoinShowerConfirmationButton = 32104,
            ChanceChipConfirmationButton = 32105,
            GiantChipConfirmationButton  = 32106,
            SpeedCoinConfirmationButton  = 32109,

            // Machines
            MachineRedBrick = 45000,
            MachineCasino = 45001,
        }


        /// <summary>
        /// Keyed by enum value, so neither the entry order nor the grouping comments matter. Paths
        /// are relative to a Resources folder and carry no file extension, as Resources.Load
        /// expects. A duplicate key here throws during type initialization, after which every
        /// static member of the class fails.
        /// </summary>
        private static readonly Dictionary<ResourceId, string> RESOURCE_NAMES = new Dictionary<ResourceId, string>()
        {
            //misc ui
            {ResourceId.UIPrizePuzzleMenuBar, "Screens/NavigationBar"},
            {ResourceId.UIPuzzleBoardFrame, "Puzzle/Original/Board/NGUIPuzzleBoardFrame"},
            {ResourceId.UIPuzzleMenuBar, "Screens/NavigationBarPuzzle"},

            // dailies and puzzles - NOTE: progress bar is inside the PS scroll base
            {ResourceId.UIPuzzleCarnivalScrollBase, "Puzzle/Original/Board/PuzzleCarnivalScrollBase"},

            // carnival nav
            {ResourceId.UIPuzzleCarnivalA, "Puzzle/Original/Board/NGUIPuzzleCarnivalA"},
            {ResourceId.UIPuzzleCarnivalB, "Puzzle/Original/Board/NGUIPuzzleCarnivalB"},
            {ResourceId.UIPuzzleCarnivalC, "Puzzle/Original/Board/NGUIPuzzleCarnivalC"},
            {ResourceId.UIPuzzleCoinDozer, "Puzzle/Original/Board/NGUIPuzzleCoinDozer"},
            {ResourceId.UIPuzzleFrogToss, "Puzzle/Original/Board/NGUIPuzzleFrogToss"},
            {ResourceId.UIPuzzleHorseFrenzy, "Puzzle/Original/Board/NGUIPuzzleHorseFrenzy"},
            {ResourceId.UIPuzzlePaplinko, "Puzzle/Original/Board/NGUIPuzzlePaplinko"},
            {ResourceId.UIPuzzlePrizeClaw, "Puzzle/Original/Board/NGUIPuzzlePrizeClaw"},
            {ResourceId.UIPuzzleSongz, "Puzzle/Original/Board/NGUIPuzzleSongz"},
            {ResourceId.UIPuzzleMoviez, "Puzzle/Original/Board/NGUIPuzzleMoviez"},
            {ResourceId.UIPuzzlePrizeClawTwo, "Puzzle/Original/Board/NGUIPuzzlePrizeClawTwo"},
            
            // NGUI prefabs - general
            {ResourceId.InfoScreen, "Screens/NGUI_SpecialCoinsScreen"},
            {ResourceId.ExitScreen, "Screens/NGUI_ExitScreen"},
            {ResourceId.WelcomeDialog, "Screens/WelcomeDialog"},
            
            // Main HUD
            {ResourceId.ResourceBar, "Screens/ResourceBar"},

            // Bonus Items
            {ResourceId.BonusItemsScreen, "BonusItems/BonusItemsDialog"},
            {ResourceId.CollectionInfoWidget, "Screens/CollectionInfoWidget"},
            {ResourceId.CollectionManagerDialog, "Screens/CollectionsManagerDialogBaked"},
            
            // Main HUD
            {ResourceId.MainHUDRedBrickV2,            "Screens/OriginalMachineHUDVersion02"},
            
            {ResourceId.MachineSelectionScrollBase, "Screens/MachineSelectionScrollBase"},
            {ResourceId.CollectionInfoWidgetCasino, "Screens/CollectionInfoWidgetCasino"},
            
            // Card Machine Coin Flow
            {ResourceId.NewMachinesAddedDialog, "Dialogs/NewMachinesAddedDialog"},
            {ResourceId.PickADozerDialog,       "Dialogs/PickADozerDialog"},
            {ResourceId.ChipDozerUnlockedDialog,"Dialogs/ChipDozerUnlockedDialog"},
            
            // ads
            {ResourceId.RemoveAdsInterstitial, "Dialogs/RemoveAdsInterstitial"},
            
            // Video Not Ready Popup
            {ResourceId.VideoNotReady,      "Dialogs/VideoNotReadyDialog"},
            {ResourceId.MysteryBoxRewardDialog,    "Dialogs/MysteryBoxDialog"},

            // FTUE
            {ResourceId.FtueSection01Popup, "FTUE/FTUESection01"},
            {ResourceId.FtueSection02Popup, "FTUE/FTUESection02"},
            {ResourceId.FtueSection03Popup, "FTUE/FTUESection03"},
            {ResourceId.CoinShopSectionPopup, "FTUE/FTUEShopSection01"},
            {ResourceId.FTUEChipDozerPopup, "FTUE/FTUEChipDozerWelcome"},
            {ResourceId.PromptYouHaveCoins, "FTUE/PromptYouHaveCoins"},
            {ResourceId.FtueSection04Popup, "FTUE/FTUESection04"},

            {ResourceId.BonusItemConfirmationDialog, "BonusItems/BonusItemConfirmationDialog"},
            
            // Casino
            {ResourceId.CasinoInfoScreen, "Screens/NGUI_Casino_SpecialCoinsScreen"},

            // Bonus Dialog Buttons.
            {ResourceId.PrizeBoxBonusDialogButton,          "BonusItems/DialogButtons/PrizeBoxButton"},
            {ResourceId.GiftCoinsBonusDialogButton,         "BonusItems/DialogButtons/GiftCoinsButton"},
            {ResourceId.CoinWallsBonusDialogButton,         "BonusItems/DialogButtons/CoinWallsButton"},

            // Secondary Bonus Confirmation Buttons.
            {ResourceId.CoinWallsConfirmationButton,        "BonusItems/DialogButtons/CoinWallsConfirmationButton"},
            {ResourceId.GiantCoinConfirmationButton,        "BonusItems/DialogButtons/GiantCoinConfirmationButton"},
            {ResourceId.PrizeBoxConfirmationButton,         "BonusItems/DialogButtons/PrizeBoxConfirmationButton"},
            {ResourceId.GiftCoinsConfirmationButton,        "BonusItems/DialogButtons/GiftCoinsConfirmationButton"},
            {ResourceId.CoinShowerConfirmationButton,       "BonusItems/DialogButtons/CoinShowerConfirmationButton"},
            {ResourceId.ChanceChipConfirmationButton,       "BonusItems/DialogButtons/ChanceChipConfirmationButton"},
            {ResourceId.GiantChipConfirmationButton,        "BonusItems/DialogButtons/GiantChipConfirmationButton"},
            {ResourceId.SpeedCoinConfirmationButton,        "BonusItems/DialogButtons/SpeedCoinConfirmationButton"},
            
            // Machines
            {ResourceId.MachineRedBrick,                  "Machines/OriginalMachine"},
            
            // Casino Machine.
            {ResourceId.PrizeScreenDialogCasino,            "Screens/PrizeScreenDialog_Casino"},

            {ResourceId.MainHUDCasinoV2,                    "Screens/CasinoMachineHUDVersion02"},

            // dailies and puzzles - NOTE: progress bar is inside the PS scroll base
            {ResourceId.UIPuzzleCasinoScrollBase,           "Puzzle/Casino/Board/PuzzleCasinoScrollBase"},

            // Casino nav
            {ResourceId.UIPuzzleCasinoMapA,                 "Puzzle/Casino/Board/UIPuzzleCasinoMapA"},
            {ResourceId.UIPuzzleBlackjack,                  "Puzzle/Casino/Board/UIPuzzleBoardBlackjack"},
            {ResourceId.UIPuzzleSlots,                      "Puzzle/Casino/Board/UIPuzzleBoardSlots"},
            {ResourceId.UIPuzzleRoulette,                   "Puzzle/Casino/Board/UIPuzzleBoardRoulette"},
            {ResourceId.UIPuzzlePoker,                      "Puzzle/Casino/Board/UIPuzzleBoardPoker"},
            {ResourceId.UIPuzzleCraps,                      "Puzzle/Casino/Board/UIPuzzleBoardCraps"},

            // Casino Puzzle Prefabs
            {ResourceId.CasinoMapAMagician,                 "Puzzle/Casino/Item/CasinoMapA/CasinoMagician"},
            {ResourceId.CasinoMapACoaster,                  "Puzzle/Casino/Item/CasinoMapA/CasinoCoaster"},
            {ResourceId.CasinoMapAPiano,                    "Puzzle/Casino/Item/CasinoMapA/CasinoPiano"},

            // Machines
            {ResourceId.MachineCasino,                      "Machines/CasinoMachine"},
        };

        /// <summary>
        /// Set by Awake and null until some instance has awakened; until then
        /// unload_unused_assets_next_frame throws a NullReferenceException.
        /// </summary>
        private static ResourceManager s_instance = null;

        /// <summary>
        /// True while an unload coroutine waits for the end of the frame; requests made in that
        /// window exit at once instead of queuing a second unload.
        /// </summary>
        private bool m_unload_unused_assets_coroutine_active = false;

        /// <summary>
        /// Each Awake overwrites s_instance, so the most recently awakened ResourceManager hosts
        /// the unload coroutines.
        /// </summary>
        private void Awake()
        {
            s_instance = this;
        }

        /// <summary>
        /// Calls to this method are dropped unless UNITY_EDITOR is defined, so player builds never
        /// run it.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        private void validity_checks()
        {
            // Loads every mapped prefab once to surface unmapped ids or broken paths; the loaded
            // objects are not kept, so the unload that follows can release them.
            load_all_resources_debug();

            // clear cache
            unload_unused_assets_next_frame();
        }

        /// <summary>
        /// Returns the stored path string, or null for Invalid or any id without an entry; for
        /// example UIPuzzleSlots yields "Puzzle/Casino/Board/UIPuzzleBoardSlots". Callers must
        /// handle null, and load_from_resources does so by returning null itself.
        /// </summary>
        public static string resource_id_to_path(ResourceId resource_id)
        {
            // Invalid is handled before the dictionary lookup and gives the same null result as an
            // unmapped id.
            if (resource_id == ResourceId.Invalid)
            {
                return null;
            }

            string id = null;

            // make sure its a valid Id
            if (!RESOURCE_NAMES.TryGetValue(resource_id, out id))
            {
                // A miss here means the enum has a value with no path entry.
                return null;
            }

            return id;
        }

        /// <summary>
        /// Resolves the id to a path and defers to the string overload. An Invalid id, an unmapped
        /// id and a path with no loadable asset all come back as null, so the caller cannot tell
        /// which case occurred.
        /// </summary>
        public static T load_from_resources<T>(ResourceId resource_id) where T : Object
        {
            string resource_path = resource_id_to_path(resource_id);

            return load_from_resources<T>(resource_path);
        }

        /// <summary>
        /// Object here is UnityEngine.Object because System is not imported, so T can be any Unity
        /// asset type, such as GameObject or Texture2D.
        /// </summary>
        public static T load_from_resources<T>(string resource_path) where T : Object
        {
            // Null or empty paths return null without reaching Resources.Load; unresolved ids from
            // the other overload end up here.
            if (string.IsNullOrEmpty(resource_path))
            {
                return null;
            }
            
            // Resources.Load returns null when nothing of type T exists at the path, and the as
            // cast yields null rather than throwing if the result is some other type.
            T ret_val = Resources.Load(resource_path, typeof(T)) as T;
            return ret_val;
        }

        #region Memory Management
        /// <summary>
        /// Requests a Resources.UnloadUnusedAssets at the end of the current frame. Calling it many
        /// times in one frame still produces only one unload, because the coroutine's flag turns
        /// away every request after the first.
        /// </summary>
        public static void unload_unused_assets_next_frame()
        {
            // The coroutine runs on the stored instance, not on the caller, so its lifetime is
            // tied to that instance's GameObject.
            s_instance.StartCoroutine(s_instance.unload_unused_assets_next_frame_coroutine());
        }

        /// <summary>
        /// Because it waits for the end of the frame, objects dropped later in the same frame are
        /// already unreferenced when the unload runs. The operation returned by UnloadUnusedAssets
        /// is not waited on, so the flag clears as soon as the unload is started, not when it
        /// completes.
        /// </summary>
        private IEnumerator unload_unused_assets_next_frame_coroutine()
        {
            // Example: three calls in one frame start three coroutines. The first runs up to its
            // yield and sets the flag, the other two stop here, and one unload happens.
            if (m_unload_unused_assets_coroutine_active)
            {
                yield break;
            }

            // set our busy flag
            m_unload_unused_assets_coroutine_active = true;

            // wait until the next frame's end
            yield return new WaitForEndOfFrame();

            // when we hit the end of the frame, 
            Resources.UnloadUnusedAssets();

            // reset our busy flag
            m_unload_unused_assets_coroutine_active = false;
        }
        #endregion

        #region Debugging
        /// <summary>
        /// Walks every ResourceId value and logs an error for each id that is missing from
        /// RESOURCE_NAMES or fails to load as a GameObject. It keeps going after each error, so one
        /// run reports every problem. Because it loads as GameObject, a mapped asset that is not a
        /// prefab is reported as unloadable even when the path exists. It is public and not
        /// conditional, so a direct call also runs it in player builds.
        /// </summary>
        public static void load_all_resources_debug()
        {
            // GetValues returns each defined member, Invalid included, so that value is skipped
            // below.
            System.Array resource_ids = System.Enum.GetValues(typeof(ResourceId));
            foreach (ResourceId resource_id in resource_ids)
            {
                if (resource_id == ResourceId.Invalid)
                {
                    continue;
                }

                if (!RESOURCE_NAMES.ContainsKey(resource_id))
                {
                    // Passing s_instance as the context lets the console entry select the
                    // manager's object when clicked; the message names the enum member that lacks
                    // a path.
                    Debug.LogError("RESOURCE_NAMES does not contain " + resource_id.ToString(), s_instance);
                    continue;
                }

                // The result is only checked for null and then dropped. The loaded asset stays in
                // memory until an unload such as the one validity_checks schedules.
                GameObject go = load_from_resources<GameObject>(resource_id);
                if (go == null)
                {
                    Debug.LogError("Could not load Object from id " + resource_id.ToString(), s_instance);
                    continue;
                }
            }
        }
        #endregion
    }
}
