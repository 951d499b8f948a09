// The game's scene as Unity would load it, built in code on the stand-in host: made inactive, its
// fields set, then activated. Art is blank placeholders. The example and the tests build it.
using System.Collections.Generic;
using UnityEngine;

public class GameScene
{
    /// <summary>The example's track, one points group a road piece of 16: road k starts at
    /// z = -4.5 + 16k and shows line k (the last line from there on). An item is kind@lane,z: lane
    /// -1, 0 or 1 (x = lane x 4), z from the road's start. Kinds: G Gold, M Magnet, J JetCans,
    /// S Superman, X ScoreX2, R OperationReversed, L low obstacle (jump), H high obstacle (slide),
    /// B block (go round), V a block that moves toward the runner.</summary>
    public static readonly string[] Track =
    {
        "G@0,6 G@0,8 G@0,10 G@0,12",
        "L@0,8 G@-1,8 G@1,8",
        "H@0,8 G@0,14",
        "B@0,8 G@-1,4 G@-1,8 G@-1,12 M@-1,14",
        "X@-1,12",
        "V@1,8 M@0,4 G@-1,4 G@-1,8",
        "J@-1,8",
        "L@-1,8 L@0,8 L@1,8",
        "H@-1,8 H@0,8 H@1,8",
        "L@-1,8 L@0,8 L@1,8",
        "H@-1,8 H@0,8 H@1,8",
        "G@-1,10 G@-1,14",
        "R@-1,8",
        "B@-1,8 G@0,8 G@0,12",
        "B@0,8 G@1,8 G@1,12",
        "S@1,8",
        "B@-1,12 B@0,12 B@1,12",
        "B@-1,8 B@0,8 B@1,8",
        "B@-1,8 B@0,8 B@1,8",
        "B@-1,8 B@0,8 B@1,8",
        "B@-1,8 B@0,8 B@1,8",
        "",
        "G@-1,8 G@0,8 G@1,8",
    };

    public Run_GameManger game;
    public Run_Player player, ai;
    public Run_Camera camera;
    public Run_LoadRoad loadRoad;
    public readonly Dictionary<char, Run_GameObject> prefabs = new Dictionary<char, Run_GameObject>();

    public static GameScene Build(string[] track = null)
    {
        GameScene s = new GameScene();
        GameObject holder = new GameObject("Prefabs");
        holder.SetActive(false);
        GameObject scene = new GameObject("Scene");
        scene.SetActive(false);

        Run_RoadBackground background = Make<Run_RoadBackground>("RoadBackground", holder);
        Box(background.gameObject, new Vector3(0f, -0.5f, 8f), new Vector3(12f, 1f, 16f), false);
        s.Obstacle('L', "Low", holder, new Vector3(0f, 0.5f, 0f), new Vector3(3f, 1f, 1f)).jumpPass = true;
        s.Obstacle('H', "High", holder, new Vector3(0f, 2.1f, 0f), new Vector3(3f, 1.8f, 1f)).downPass = true;
        s.Obstacle('B', "Block", holder, new Vector3(0f, 2f, 0f), new Vector3(3f, 4f, 2f));
        s.Obstacle('V', "Mover", holder, new Vector3(0f, 1.5f, 0f), new Vector3(3f, 3f, 3f));
        foreach ((char kind, Run_PropsType type) in new[] { ('G', Run_PropsType.Gold), ('M', Run_PropsType.Magnet),
            ('J', Run_PropsType.JetCans), ('S', Run_PropsType.Superman), ('X', Run_PropsType.ScoreX2), ('R', Run_PropsType.OperationReversed) })
        {
            Run_Props props = Make<Run_Props>(type.ToString(), holder);
            props.tag = "Props";
            props.propsType = type;
            props.propsIcon = new Sprite();
            props.getAudio = new[] { Clip(type + "1"), Clip(type + "2"), Clip(type + "3") };
            Box(props.gameObject, new Vector3(0f, 0.75f, 0f), new Vector3(1.5f, 1.5f, 1.5f), true);
            s.prefabs[kind] = props;
        }
        Run_Road roadA = s.Road("RoadA", holder, background, track ?? Track);
        Run_Road roadB = s.Road("RoadB", holder, background, track ?? Track);
        foreach (Run_Road road in new[] { roadA, roadB })
        {
            road.AddNextRoad(roadA);
            road.AddNextRoad(roadB);
        }

        GameObject gameObject = Child("Game", scene);
        s.game = gameObject.AddComponent<Run_GameManger>();
        Run_GameObjectManger objects = gameObject.AddComponent<Run_GameObjectManger>();
        objects.AddBackground(background);
        foreach (Run_GameObject prefab in s.prefabs.Values)
        {
            objects.AddObstacles(prefab as Run_Obstacle);
            objects.AddProps(prefab as Run_Props);
        }

        GameObject trackObject = Child("Track", scene);
        Run_RoadManger roads = trackObject.AddComponent<Run_RoadManger>();
        roads.AddStartRoad(roadA);
        roads.AddStartRoad(roadB);
        roads.AddRoad(roadA);
        roads.AddRoad(roadB);
        s.loadRoad = trackObject.AddComponent<Run_LoadRoad>();
        s.loadRoad.roadManger = roads;

        s.player = Runner("Player", scene, Vector3.zero);
        Run_PlayerAudio audio = s.player.gameObject.AddComponent<Run_PlayerAudio>();
        audio.jumpAudio = Clip("Jump");
        audio.donwAudio = Clip("Down");
        audio.onGroundAudio = Clip("Ground");
        audio.laneChangeAudio = Clip("LaneChange");
        audio.hitAudio = Clip("Hit");
        Run_PlayerEffect effect = s.player.gameObject.AddComponent<Run_PlayerEffect>();
        effect.groundEffect = Effect("GroundEffect", holder);
        effect.hitEffect = Effect("HitEffect", holder);
        effect.getGoldEffect = Effect("GoldEffect", s.player.gameObject);
        effect.getMagnetEffect = Effect("MagnetEffect", s.player.gameObject);
        effect.jetCansEffect = Effect("JetCansEffect", s.player.gameObject);
        effect.operationReversedEffect = Effect("OperationReversedEffect", s.player.gameObject);
        effect.superManEffect = Effect("SupermanEffect", s.player.gameObject);
        effect.shadow = Child("Shadow", s.player.gameObject);

        s.ai = Runner("AIPlayer", scene, new Vector3(0f, 0f, -3.5f));
        s.ai.isAI = true;
        s.game.player = s.player;
        s.game.AIPlayer = s.ai.gameObject.AddComponent<Run_AIPlayer>();
        s.game.gameObjectManger = objects;

        GameObject camera = Child("Camera", scene);
        camera.AddComponent<Animation>();
        s.camera = camera.AddComponent<Run_Camera>();
        s.camera.startView = Child("StartView", scene).transform;
        s.camera.startView.position = new Vector3(0f, 3f, -8f);
        s.camera.startView.eulerAngles = new Vector3(20f, 0f, 0f);
        s.camera.hight = 3f;
        s.camera.distance = -8f;
        s.camera.angle = new Vector3(20f, 0f, 0f);

        Child("Umeng", scene).AddComponent<UmengManager>();

        scene.SetActive(true);
        TimeManger.inter.Init();
        ADManger.inter.Init();
        Host.Raise("OnLevelWasLoaded", 0);
        return s;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    static T Make<T>(string name, GameObject parent) where T : Component, new() => Child(name, parent).AddComponent<T>();

    static void Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
    }

    static AudioClip Clip(string name) => AudioClip.Create(name, 22050, 1, 44100, false);

    static Run_Effect Effect(string name, GameObject parent)
    {
        GameObject go = Child(name, parent);
        go.AddComponent<ParticleSystem>();
        return go.AddComponent<Run_Effect>();
    }

    Run_Obstacle Obstacle(char kind, string name, GameObject holder, Vector3 center, Vector3 size)
    {
        Run_Obstacle obstacle = Make<Run_Obstacle>(name, holder);
        obstacle.tag = "Obstacle";
        Box(obstacle.gameObject, center, size, false);
        prefabs[kind] = obstacle;
        return obstacle;
    }

    Run_Road Road(string name, GameObject holder, Run_RoadBackground background, string[] track)
    {
        Run_Road road = Make<Run_Road>(name, holder);
        road.roadBackground = background;
        for (int i = 0; i < track.Length; i++)
        {
            road.AddPointsDataGroup();
            Run_GameObjectPointsDataGroup group = road.GetPointsDataGroup(i);
            group.groupValue = 0.15f * i;
            foreach (string item in track[i].Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
            {
                string[] at = item.Substring(2).Split(',');
                Run_GameObjectPointsData data = new Run_GameObjectPointsData();
                data.runGameObject = prefabs[item[0]];
                data.isMove = item[0] == 'V';
                data.runGameObjectTransform.position = new Vector3(4f * int.Parse(at[0]), 0f, float.Parse(at[1], System.Globalization.CultureInfo.InvariantCulture));
                group.AddPointsData(data);
            }
        }
        return road;
    }

    static Run_Player Runner(string name, GameObject scene, Vector3 position)
    {
        GameObject go = Child(name, scene);
        go.transform.position = position;
        CharacterController controller = go.AddComponent<CharacterController>();
        controller.height = 2f;
        controller.radius = 0.5f;
        controller.center = new Vector3(0f, 1f, 0f);
        Run_Player player = go.AddComponent<Run_Player>();
        Child("Model", go).AddComponent<Animator>();
        go.AddComponent<Run_PlayerAnimator>().animatorController = new RuntimeAnimatorController();
        return player;
    }
}
