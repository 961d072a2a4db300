using UnityEngine;

public partial class GameMaster : MonoBehaviour {
}
