/*
 * Represents one generated map piece: init picks a random entrance candidate and turns another
 * candidate into an instantiated exit door, and connect moves the piece so that entrance meets a
 * previous piece's exit. One second after init, the blocks in events are sorted by where they lie
 * relative to exit and entrance and copied into eventPoints, with an extra point past the exit
 * unless the piece is the goal. The register methods add blocks, waypoints and enemies; destroying
 * the piece stops its music and releases every registered enemy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class MapComponent : MBehaviour
{
    public bool isRoom;
    public List<DoorComponent> exits = new List<DoorComponent>();
    public List<GameObject> candidates = new List<GameObject>();
    public List<EventBlock> events = new List<EventBlock>();
    public List<GameObject> eventPoints = new List<GameObject>();
    public List<Transform> wayPoints = new List<Transform>();
    public List<GameObject> enemies = new List<GameObject>();
    public DoorComponent entrance;
    public DoorComponent exit;
    /// <summary>
    /// Entrance candidate picked by init; it stays in the scene until connect destroys it.
    /// </summary>
    private GameObject tempEntrance;
    public Material wallMaterial;
    public MapComponent testMap;
    public DoorComponent testDoor;
    public string bgm;
    private bool goal = false;

    /// <summary>
    /// Needs at least two candidates, or one when noEntrance is true. The entrance is only removed
    /// from the list, while the exit candidate is destroyed and replaced by a door with its
    /// position, rotation, parent and wallMaterial.
    /// </summary>
    public void init(bool noEntrance = false, bool isGoal = false)
    {
        int rand = 0;
        if (!noEntrance)
        {
            rand = Random.Range(0, candidates.Count);
            tempEntrance = candidates[rand];
            candidates.RemoveAt(rand);
        }
        rand = Random.Range(0, candidates.Count);
        GameObject exitObj = Instantiate(GameMain.Instance.doorObj) as GameObject;
        exitObj.transform.position = candidates[rand].transform.position;
        exitObj.transform.rotation = candidates[rand].transform.rotation;
        exitObj.transform.parent = candidates[rand].transform.parent;
        exit = exitObj.GetComponent<DoorComponent>();
        exit.setMaterial(wallMaterial);
        Destroy(candidates[rand]);
        candidates.RemoveAt(rand);

        goal = isGoal;
        // Sorting runs a second later in a coroutine, so events and eventPoints are not ordered
        // right after init.
        StartCoroutine(reorderEventPoints());

    }

    public void eventBlockRegister(EventBlock ev)
    {
        events.Add(ev);
    }

    public void waypointRegister(Transform trans)
    {
        wayPoints.Add(trans);
    }

    public void enemyRegister(GameObject enemy)
    {
        enemies.Add(enemy);
    }

    IEnumerator reorderEventPoints()
    {
        yield return new WaitForSeconds(1);
        // Descending order by key, farthest first. With an entrance, the key is squared exit
        // distance times the cosine of the angle between exit-to-block and entrance-to-exit. E.g.
        // a block 4 units from the exit toward the entrance scores 16, while one 4 units to the
        // side scores about 0, so it sorts first.
        events.Sort(delegate(EventBlock a, EventBlock b)
        {
            float exitDistA = Vector3.SqrMagnitude(exit.transform.position - a.transform.position);
            float exitDistB = Vector3.SqrMagnitude(exit.transform.position - b.transform.position);
            float entrDistA;
            float entrDistB;
            if (tempEntrance != null)
            {
                entrDistA = Vector3.SqrMagnitude(tempEntrance.transform.position - a.transform.position);
                entrDistB = Vector3.SqrMagnitude(tempEntrance.transform.position - b.transform.position);
                Vector3 exitEnVec = exit.transform.position - tempEntrance.transform.position;
                float angle = Vector3.Angle(exit.transform.position - a.transform.position, exitEnVec) * Mathf.Deg2Rad;
                float angle2 = Vector3.Angle(exit.transform.position - b.transform.position, exitEnVec) * Mathf.Deg2Rad;
                if (exitDistA * Mathf.Cos(angle) > exitDistB * Mathf.Cos(angle2))
                {
                    return -1;
                }
                else
                {
                    return exitDistA * Mathf.Cos(angle) < exitDistB * Mathf.Cos(angle2) ? 1 : 0;
                }
            }
            else
            {
                // Without an entrance the key is just squared distance to the exit.
                if (exitDistA > exitDistB)
                {
                    return -1;
                }
                else
                {
                    return exitDistA < exitDistB ? 1 : 0;
                }
            }
        });

        for (int i = 0; i < events.Count; i++)
        {
            eventPoints.Add(events[i].gameObject);
        }
        if (!goal)
        {
            // Goal pieces get no trailing point; others get one at local forward of the exit door,
            // parented to it.
            GameObject tempExit = new GameObject();
            tempExit.transform.parent = exit.transform;
            tempExit.transform.localPosition = Vector3.forward;
            eventPoints.Add(tempExit);
        }
    }

    /// <summary>
    /// Editor context-menu hook that asks GameMain to connect a room.
    /// </summary>
    [ContextMenu("testConnect")]
    public void test()
    {
        GameMain.Instance.connectRoom();
    }

    /// <summary>
    /// Requires init to have picked an entrance and previousRoom to have an exit. The piece is
    /// parented under its entrance marker so turning and moving the marker carries the whole piece;
    /// afterwards the old parent is restored and the marker destroyed.
    /// </summary>
    public void connect(MapComponent previousRoom)
    {
        DoorComponent doorInfo = previousRoom.exit;
        tempEntrance.transform.parent = transform.parent;
        transform.parent = tempEntrance.transform;
        tempEntrance.transform.forward = doorInfo.transform.forward;

        Vector3 ori = doorInfo.transform.up;
        Vector3 origin = tempEntrance.transform.up;
        // Signed angle about the shared forward axis, so one roll makes this entrance's up point
        // opposite the previous exit's up.
        float ang = Vector3.SignedAngle(origin, -1 * ori, tempEntrance.transform.forward);
        tempEntrance.transform.RotateAround(tempEntrance.transform.position, tempEntrance.transform.forward, ang);

        Vector3 dir = previousRoom.transform.position - doorInfo.transform.position;
        dir = new Vector3(dir.x, 0, dir.z);
        Vector3 chkDir = transform.position - tempEntrance.transform.position;
        chkDir = new Vector3(chkDir.x, 0, chkDir.z);
        ang = Vector3.Angle(dir, chkDir);
        // An angle under 90 degrees means the piece would sit on the same side as the previous
        // room, so it is flipped 180 degrees about forward.
        if (ang < 90)
        {
            tempEntrance.transform.RotateAround(tempEntrance.transform.position, tempEntrance.transform.forward, 180);
        }
        tempEntrance.transform.position = doorInfo.transform.position;
        transform.parent = tempEntrance.transform.parent;
        Destroy(tempEntrance);
        playBGM();
    }

    private void playBGM()
    {
        // An empty bgm name plays nothing; music is attached to this transform so stopBGM can end
        // it.
        if (bgm != string.Empty)
        {
            DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransform(bgm, transform);
        }
    }

    private void stopBGM()
    {
        if (bgm != string.Empty)
        {
            DarkTonic.MasterAudio.MasterAudio.StopSoundGroupOfTransform(transform, bgm);
        }
    }

    void Start()
    {
    }

    void Update()
    {

    }

    void OnDestroy()
    {
        stopBGM();
        foreach (GameObject enemy in enemies)
        {
            // Each registered enemy must carry an EnemyController.
            enemy.GetComponent<EnemyController>().Release();
        }
    }
}
