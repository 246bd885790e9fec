using System.Collections.Generic;
using EvroLio;
using UnityEngine;
using UnityEngine.UI;

namespace EldaTec.UIFrame
{
    /// <summary>
    /// The lobby's panel stack. OpenUI puts a panel prefab under uiCanvas on top of the stack, CloseUI takes the
    /// top one off. A panel opened or closed with isCache is hidden on close instead of destroyed, and the next
    /// OpenUI of its path shows it again. guideManager and uiPlayerInfo are set in the scene. The canvas belongs
    /// to the scene, so a scene load takes it and its panels away.
    /// </summary>
    public class UIManagerN : Singleton<UIManagerN>
    {
        public GuideManager guideManager;
        public UIPlayerInfo uiPlayerInfo;

        private class Panel
        {
            public string path;
            public UIBase ui;
            public bool isCache;
        }

        private List<Panel> _stack = new List<Panel>();
        /// <summary>
        /// Hidden panels kept for reuse, by prefab path.
        /// </summary>
        private Dictionary<string, Panel> _cached = new Dictionary<string, Panel>();
        private Canvas _uiCanvas;
        private Text _touchItemTips;

        /// <summary>
        /// The canvas the panels go under; made on first use, with the camera that turns world points into screen
        /// points for it.
        /// </summary>
        public Canvas uiCanvas
        {
            get
            {
                if (_uiCanvas == null)
                {
                    GameObject go = new GameObject("UICanvas");
                    _uiCanvas = go.AddComponent<Canvas>();
                    GameObject cameraGo = new GameObject("UICamera");
                    cameraGo.transform.SetParent(go.transform, false);
                    _uiCanvas.worldCamera = cameraGo.AddComponent<Camera>();
                }
                return _uiCanvas;
            }
        }

        /// <summary>
        /// The lobby scene's manager starts it with the lobby screen.
        /// </summary>
        private void Start()
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == Const.SceneTitle)
            {
                OpenUI(Const.ui_prefab_title, null, true);
            }
        }

        /// <summary>
        /// Opens the panel prefab at path (or shows its hidden copy again), puts it on top and passes param to its
        /// Refresh. A prefab with no UIBase opens nothing and gives null.
        /// </summary>
        public UIBase OpenUI(string path, object param = null, bool isCache = false)
        {
            Panel panel;
            if (_cached.TryGetValue(path, out panel) && panel.ui != null)
            {
                _cached.Remove(path);
                panel.isCache = panel.isCache || isCache;
                panel.ui.transform.SetAsLastSibling();
                panel.ui.gameObject.SetActive(true);
            }
            else
            {
                GameObject prefab = ResourceLoader.Load(path) as GameObject;
                GameObject go = UITools.AddChild(uiCanvas.gameObject, prefab);
                UIBase ui = go.GetComponent<UIBase>();
                if (ui == null)
                {
                    Debug.LogError("[UIManagerN] " + path + " carries no UIBase");
                    Destroy(go);
                    return null;
                }
                panel = new Panel { path = path, ui = ui, isCache = isCache };
            }
            _stack.Add(panel);
            panel.ui.Refresh(param);
            return panel.ui;
        }

        /// <summary>
        /// Closes the top panel: hidden and kept if it was opened or is closed with isCache, destroyed otherwise.
        /// </summary>
        public void CloseUI(bool isCache = false)
        {
            // Panels gone with their canvas are dropped.
            while (_stack.Count > 0 && _stack[_stack.Count - 1].ui == null)
            {
                _stack.RemoveAt(_stack.Count - 1);
            }
            if (_stack.Count == 0)
            {
                return;
            }
            Panel panel = _stack[_stack.Count - 1];
            _stack.RemoveAt(_stack.Count - 1);
            if (panel.isCache || isCache)
            {
                Panel old;
                // A second copy of the same panel was open: only one is kept.
                if (_cached.TryGetValue(panel.path, out old) && old.ui != null)
                {
                    Destroy(old.ui.gameObject);
                }
                panel.ui.gameObject.SetActive(false);
                _cached[panel.path] = panel;
            }
            else
            {
                Destroy(panel.ui.gameObject);
            }
            // The panel shown again on top redraws, as it does each time it is enabled.
            Panel top = _stack.FindLast(p => p.ui != null && p.ui.gameObject.activeSelf);
            if (top != null)
            {
                top.ui.gameObject.SetActive(false);
                top.ui.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Shows text at pos, a point in uiCanvas's space, above the panels.
        /// </summary>
        public void ShowTouchItemTips(string text, Vector2 pos)
        {
            if (_touchItemTips == null)
            {
                GameObject go = new GameObject("TouchItemTips");
                go.transform.SetParent(uiCanvas.transform, false);
                _touchItemTips = go.AddComponent<Text>();
            }
            _touchItemTips.text = text;
            _touchItemTips.transform.localPosition = pos;
            _touchItemTips.transform.SetAsLastSibling();
            _touchItemTips.gameObject.SetActive(true);
        }

        public void HideTouchItemTips()
        {
            if (_touchItemTips != null)
            {
                _touchItemTips.gameObject.SetActive(false);
            }
        }
    }
}
