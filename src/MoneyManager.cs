using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty component; money is held in spawnTurret.MONEY.
/// </summary>
public class MoneyManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
