/*
 * Registers a builder with Host under each of the two scene names, and each builder makes that
 * scene's objects in code. Logo builds the root of manager objects and the logo panel. Intro
 * builds a UI root with hidden panel prefabs, the lobby top and bottom panels, the PanelManager,
 * the road, the camera with its anchors and the GameManager. Private fields are filled by
 * reflection through Set, which searches base types too. Panel adds the UIPanel and gives each
 * still-empty serialized widget field a child object of its own.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine's part of starting the game: the Logo and Intro scenes built in code as the scene
/// assets would be, with their fields set as the Inspector would.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("Logo", BuildLogo);
        Host.RegisterScene("Intro", BuildIntro);
    }

    static void BuildLogo()
    {
        GameObject root = new GameObject("DontDestroyObject");
        root.AddComponent<DontDestroyObject>().Set("m_IsDontDestroy", true);
        Child("DataManager", root).AddComponent<DataManager>();
        GameObject sound = Child("SoundManager", root);
        sound.AddComponent<SoundManager>().Set("m_bgmHolder", Child("Bgm", sound).transform).Set("m_seHolder", Child("SE", sound).transform);
        Child("SocialManager", root).AddComponent<SocialManager>();
        Child("AdManager", root).AddComponent<AdManager>();
        Child("AppController", root).AddComponent<AppController>();
        Child("CustomSceneManager", root).AddComponent<CustomSceneManager>();
        Child("SwipeManager", root).AddComponent<SwipeManager>();

        // The logo panel gets its own UI Root at the top level, apart from the managers' root.
        Panel<LogoPanel>("LogoPanel", new GameObject("UI Root"));
    }

    static void BuildIntro()
    {
        GameObject uiRoot = new GameObject("UI Root");
        GameObject prefabs = Child("Prefabs", uiRoot);
        // The holder is switched off, so the panels under it are not active in the hierarchy and
        // GameObject.Find, which the click command uses, does not see them.
        prefabs.SetActive(false);
        List<UIBase> panelPrefabs = new List<UIBase>
        {
            Panel<LobbyRPanel>("LobbyRPanel", prefabs),
            Panel<Lobby3DPanel>("Lobby3DPanel", prefabs),
            Panel<ThemaPanel>("ThemaPanel", prefabs),
            Panel<VehiclePanel>("VehiclePanel", prefabs),
            Panel<RecordPanel>("RecordPanel", prefabs),
            Panel<OptionPanel>("OptionPanel", prefabs),
            Panel<PausePopUpPanel>("PausePopUpPanel", prefabs),
            Panel<CommonPanel>("CommonPanel", prefabs),
        };

        LobbyTopPanel topPanel = Panel<LobbyTopPanel>("LobbyTopPanel", uiRoot);
        GameObject bottom = Child("LobbyBottomPanel", uiRoot);
        GameObject start = Child("m_btnStart", bottom);
        // Set fills m_btnStart and m_toggleStart before Panel runs, so Panel skips them and makes
        // children only for the other empty widget fields.
        LobbyBottomPanel bottomPanel = bottom.AddComponent<LobbyBottomPanel>();
        bottomPanel.Set("m_btnStart", start.AddComponent<UIButton>()).Set("m_toggleStart", start.AddComponent<UIToggle>());
        Panel(bottomPanel);
        foreach (string toggle in new string[] { "m_toggleStart", "m_toggleOption", "m_toggleVehicle", "m_toggleThema", "m_toggleRecord" })
        {
            // A nonzero NGUI toggle group makes the five menu toggles one radio group, so turning
            // one on turns the others off.
            bottomPanel.Get<UIToggle>(toggle).group = 1;
        }
        // The start toggle begins on, so the start menu is the selected one.
        bottomPanel.Get<UIToggle>("m_toggleStart").value = true;

        new GameObject("PanelManager").AddComponent<PanelManager>()
            .Set("parentHolder", uiRoot.transform)
            .Set("panelPrefabs", panelPrefabs)
            .Set("usePanelList", new List<UIBase> { topPanel, bottomPanel });

        BuildRoad();

        GameObject anchors = new GameObject("LobbyCameraAnchors");
        CameraMan cameraMan = new GameObject("Main Camera").AddComponent<CameraMan>();
        string[] anchorNames = { "m_startAnchor", "m_themaAnchor", "m_vehicleAnchor", "m_recordAnchor", "m_optionAnchor" };
        for (int i = 0; i < anchorNames.Length; i++)
        {
            Transform anchor = Child(anchorNames[i], anchors).transform;
            // Anchor i sits 4i units along x and is turned 30i degrees about y; the option anchor,
            // i = 4, is at (16, 2, -10), turned 120 degrees.
            anchor.position = new Vector3(i * 4, 2, -10);
            anchor.rotation = Quaternion.AngleAxis(i * 30, Vector3.up);
            cameraMan.Set(anchorNames[i], anchor);
        }

        GameObject game = new GameObject("GameManager");
        // The Timer sits on the GameManager object itself and goes into the private m_timer; the
        // camera and guide are public fields set directly.
        GameManager gameManager = game.AddComponent<GameManager>().Set("m_timer", game.AddComponent<Timer>());
        gameManager.m_cameraMan = cameraMan;
        gameManager.m_playerGuide = game.AddComponent<PlayerGuide>();
    }

    /// <summary>
    /// A road of four curves, about 400 units long, and the Score, Fence and DownFence prefabs.
    /// </summary>
    static void BuildRoad()
    {
        GameObject roadManager = new GameObject("RoadManager");
        Spline spline = new Spline();
        for (int i = 0; i <= 12; i++)
        {
            // x repeats every six points: 0 at each third point, 20 where i%6 is 1 or 2, -20 where
            // it is 4 or 5; z steps 33.3, so point 12 is at z 399.6, and 13 points make four
            // curves.
            spline.m_points.Add(new Vector3((i % 3 == 0) ? 0 : (i % 6 < 3 ? 20 : -20), 0, i * 33.3f));
        }
        spline.m_twists.AddRange(new float[] { 0, 15, 0, -15, 0 });
        Road road = Child("Road", roadManager).AddComponent<Road>().Set("m_spline", spline);

        GameObject prefabs = Child("ObstaclePrefabs", roadManager);
        prefabs.SetActive(false);
        List<Obstacle> obstacles = new List<Obstacle>();
        foreach (ObstacleType type in new ObstacleType[] { ObstacleType.Score, ObstacleType.Fence, ObstacleType.DownFence })
        {
            // Each prefab object is named after its obstacle type; Nothing gets no prefab.
            Obstacle obstacle = Child(type.ToString(), prefabs).AddComponent<Obstacle>();
            obstacle.m_obstacleType = type;
            obstacles.Add(obstacle);
        }

        RoadManager manager = roadManager.AddComponent<RoadManager>().Set("m_mainRoadMat", new Material { name = "MainRoad" }).Set("m_curRoad", road);
        manager.m_obstaclePrefabs = obstacles;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the child's local position, rotation and scale instead of its world
        // values.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// A panel object with its UIPanel, and a child object of its own for every unset widget field.
    /// </summary>
    static T Panel<T>(string name, GameObject parent) where T : UIBase
    {
        return Panel(Child(name, parent).AddComponent<T>());
    }

    static T Panel<T>(T panel) where T : UIBase
    {
        panel.Set("m_panel", panel.gameObject.AddComponent<UIPanel>());
        // Walks from the concrete type up to, but not including, UIBase, so fields declared in
        // UIBase are never filled here.
        for (System.Type type = panel.GetType(); type != typeof(UIBase); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                bool widget = field.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType);
                // A field is filled only when it is a GameObject or component type, still null,
                // and marked SerializeField; public fields without the attribute are skipped.
                if (!widget || field.GetValue(panel) != null || !field.IsDefined(typeof(SerializeField), false))
                {
                    continue;
                }
                GameObject child = Child(field.Name, panel.gameObject);
                // A GameObject field gets the child itself, a component field a new component of
                // its type on that child; the cast to object gives both branches one type.
                field.SetValue(panel, field.FieldType == typeof(GameObject) ? child : (object)child.AddComponent(field.FieldType));
            }
        }
        return panel;
    }

    static T Set<T>(this T target, string field, object value) where T : Component
    {
        Field(target.GetType(), field).SetValue(target, value);
        return target;
    }

    static F Get<F>(this Component target, string field)
    {
        // The cast throws InvalidCastException when the field's value is not an F.
        return (F)Field(target.GetType(), field).GetValue(target);
    }

    static FieldInfo Field(System.Type type, string name)
    {
        for (System.Type t = type; t != null; t = t.BaseType)
        {
            // DeclaredOnly together with the base-type loop finds private fields of base classes,
            // which GetField on the derived type alone would not return.
            FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (field != null)
            {
                return field;
            }
        }
        // A name found on no type in the chain stops the scene build here.
        throw new System.MissingFieldException(type.Name, name);
    }
}
