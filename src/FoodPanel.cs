/*
 * Runs the food screen for the navigation system's current food subsystem. Show looks that
 * subsystem up from the navigation system's current button. On the subsystem's first opening it
 * walks through two explanation pages before ShowMainModel reveals the 3D model and the draggable
 * list; later openings go straight there. The list comes from the dictionary given to SetData, and
 * the item where the last drag ended is remembered and handed to Refresh. Hide pops the navigation
 * stack and, when the top entry is a food subsystem, exits it and re-enters navigation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
namespace NORTERIX
{
    public class FoodPanel : BasePanel
    {
        private UI_Control_ScrollFlow scrollControl;

        private Transform expTrans;
        private Transform infoTrans;
        private Dictionary<string, string> foodlist = new Dictionary<string, string>();
        private FoodSystem fs;

        /// <summary>
        /// Starts empty and is set only by DragEnd, so it names the item where the last scroll drag
        /// stopped; ShowMainModel passes it back to Refresh.
        /// </summary>
        public string currentDragItemName;

        public FoodPanel(PanelType t, Transform trans) : base(t, trans)
        {
            expTrans = panelRoot.Find("Explain");
            infoTrans = panelRoot.Find("Drag");
            scrollControl = infoTrans.GetComponent<UI_Control_ScrollFlow>();
            // MoveEnd reports each finished drag together with the item it stopped on.
            scrollControl.MoveEnd += DragEnd;
            currentDragItemName = string.Empty;
        }

        public void DragEnd(UI_Control_ScrollFlow_Item item)
        {
            currentDragItemName = item.name;
        }

        //打开面板
        public override void Show()
        {
            UISystem.Instance.ShowPanel(PanelType.TopPanel, true, true);
            base.Show();
            NavigationSystem s = SystemManager.Instance.GetCurrentSys<NavigationSystem>(ModeSystemType.Navigation);
            fs = s.GetSubFoodSystem(s.currentBtn);
            // isFirstOpen lives on the food subsystem rather than on this panel, so each subsystem
            // shows the explanation pages once.
            if (fs.isFirstOpen)
            {
                fs.Show3DGameObject(false);
                expTrans.gameObject.SetActive(true);
                infoTrans.gameObject.SetActive(false);
                fs.isFirstOpen = false;
                Button one = expTrans.Find("One").GetComponent<Button>();
                Button two = expTrans.Find("Two").GetComponent<Button>();
                one.gameObject.SetActive(true);
                two.gameObject.SetActive(false);
                // Another food system's first open finds the handlers already there, so they are
                // removed first and each button keeps one.
                one.onClick.RemoveAllListeners();
                two.onClick.RemoveAllListeners();
                // Page One only swaps itself for page Two; page Two's button opens the main model.
                one.onClick.AddListener(delegate ()
                {
                    one.gameObject.SetActive(false);
                    two.gameObject.SetActive(true);
                });

                two.onClick.AddListener(delegate ()
                {
                    ShowMainModel();
                });
            }
            else
            {
                ShowMainModel();
            }

        }

        public void ShowMainModel()
        {
            fs.Show3DGameObject(true);
            expTrans.gameObject.SetActive(false);
            infoTrans.gameObject.SetActive(true);
            // Refresh gets the dictionary from the latest SetData call and the item of the last
            // drag.
            scrollControl.Refresh(foodlist, currentDragItemName);
        }

        public void SetData(Dictionary<string, string> list)
        {
            // Only the reference is kept; the shown list changes at the next ShowMainModel.
            foodlist = list;
        }

        public override void Hide()
        {
            base.Hide();
            // Without current metadata the navigation stack is left untouched.
            if (CloudRecoEventHandler.Instance.currentMetadata==null)
            {
                return;
            }
            if (SystemManager.Instance.GetCurrentSys<NavigationSystem>(ModeSystemType.Navigation)!=null && SystemManager.Instance.GetCurrentSys<NavigationSystem>(ModeSystemType.Navigation).isSystemActive)
            {
                if (SystemManager.Instance.GetCurrentSys<NavigationSystem>(ModeSystemType.Navigation).systemStack.Count > 0)
                {
                    // The top entry is removed whatever its type, but only a food entry is exited
                    // and followed by EnterSystem. This local is the popped SubSystem, not the fs
                    // field set in Show.
                    SubSystem fs = SystemManager.Instance.GetCurrentSys<NavigationSystem>(ModeSystemType.Navigation).systemStack.Pop();
                    if (fs.sType == EVENT_TYPE.EVENT_FOOD)
                    {
                        fs.Exit();
                        SystemManager.Instance.GetCurrentSys<NavigationSystem>(ModeSystemType.Navigation).EnterSystem();
                    }

                }
            }
          
        }
    }
}
