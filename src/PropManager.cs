/*
 * Hands out props in a shuffled order held in static state shared by every caller. Initialize runs
 * once and builds a shuffled list of every PropType except the Length sentinel. GetNextProp walks
 * that list and reshuffles it after the last entry. Prefabs are loaded from Resources by name and
 * instantiated far below the scene.
 */
using UnityEngine;

public class PropManager : MonoBehaviour
{
  public enum PropType
  {
    AirHorn,
    AlarmClock,
    Ambulance,
    BananaCreamPie,
    Banana,
    BarBell,
    Bologna,
    Boot,
    Cactus,
    Cake,
    CellPhone,
    CheeseBurger,
    CinnamonRoll,
    Cowbell,
    DiscoBall,
    FireTruck,
    FryingPan,
    Giraffe,
    Harp,
    IceCream,
    JackInTheBox,
    JackOLantern,
    Kitten,
    Lollipop,
    PinWheel,
    AlrizoBall,
    Pizza,
    RattleSnake,
    Robot,
    RubberDucky,
    Snowman,
    SoccerBall,
    Spaghetti,
    Tambourine,
    TeddyBear,
    TrafficCone,
    Trophy,
    Tuba,
    UFO,
    Unicorn,
    /// <summary>
    /// Sentinel equal to the number of props (40); it is used only as an array size and is never
    /// handed out.
    /// </summary>
    Length
  }

  public static PropType selectedProp;
  private static PropType[] _currentPropList;
  /// <summary>
  /// -1 means no prop has been handed out yet, so the next GetNextProp returns element 0.
  /// </summary>
  private static int _currentPropIndex = -1;

  private static bool _initialized = false;

  public static void Initialize()
  {
  	if(_initialized)
  	{	
  		return;
  	}
  	_initialized = true;
  	ReadData();
  }

  private static void RandomizeOrder()
  {
    // Holds each prop value 0 to 39 once, in order, before the shuffle.
    _currentPropList = new PropType[(int)PropType.Length];
    for(int i = 0; i < _currentPropList.Length; ++i)
    {
      _currentPropList[i] = (PropType)i;
    }

    RandomizePropListArray(_currentPropList);
    _currentPropIndex = 0;
  }

  public static PropType GetNextProp()
  {
  	if(_initialized == false)
  	{
  		Initialize();
  	}
    // After 40 calls the index is 39; the 41st call makes it 40, which reshuffles and returns
    // element 0 of the new order.
    _currentPropIndex += 1;
    if(_currentPropIndex >= _currentPropList.Length)
    {
      RandomizeOrder();
    }

    WriteData ();
    return _currentPropList[_currentPropIndex];
  }

  public static GameObject GetPropPrefab(PropType propType)
  {
    // For example, Cake gives "PropPrefabs/CakePropPrefab".
    string prefabName = propType.ToString() + "PropPrefab";
    string searchPath = "PropPrefabs/" + prefabName;
    Object propPrefab = Resources.Load(searchPath, typeof(GameObject));
    if(propPrefab == null)
    {
    	Debug.LogError("PropManager::GetPropPrefab() => Could not find Prefab [" + searchPath + "]");
    }
    // The prop is spawned at y = -1000, out of view, and renamed so it carries no "(Clone)"
    // suffix.
    GameObject spawnedPropPrefab = Instantiate(propPrefab, new Vector3(0, -1000, 0), Quaternion.identity) as GameObject;
    spawnedPropPrefab.name = prefabName;
    return spawnedPropPrefab;
  }

  public static GameObject GetNextPropPrefab()
  {
    return GetPropPrefab(GetNextProp());
  }

  public static GameObject GetSelectedPropPrefab()
  {
  	return GetPropPrefab(selectedProp);
  }

  public static void RandomizePropListArray(PropType[] propList)
  {
    for (int i = 0; i < propList.Length; i++) 
    {
      // Fisher–Yates shuffle: Random.Range with int arguments excludes its maximum, so each swap
      // partner lies between i and the last index.
      SwapElements(propList, i, Random.Range(i, propList.Length));
    }
  }

  private static void SwapElements(PropType[] arr, int id1, int id2)
  {
    PropType temp = arr[id1];
    arr[id1] = arr[id2];
    arr[id2] = temp;
  }

  public static void DebugSelectPropsRandomly()
  {
    // Two consecutive props, which differ whenever both come from the same shuffled order.
    Singleton<GameManager>.Instance.selectedProps[0] = GetNextPropPrefab();
    Singleton<GameManager>.Instance.selectedProps[1] = GetNextPropPrefab();
  }

  public static void WriteData()
  {
  }

  private static void ReadData()
  {
    RandomizeOrder();
    _currentPropIndex = -1;
  }

  public static void DebugLogPropOrder()
  {
    string propOrderString = "PropList:";
    for(int i = 0; i < _currentPropList.Length; ++i)
    {
      if(i == _currentPropIndex)
      {
        // The current entry is wrapped in > <; at index -1 no entry is marked.
        propOrderString += "\n>" + _currentPropList[i].ToString() + "<";
      }
      else
      {
        propOrderString += "\n  " + _currentPropList[i].ToString();
      }
    }
    Debug.Log(propOrderString);
  }
}
