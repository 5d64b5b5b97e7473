using TMPro;
using UnityEngine;

// The building panel that opens after a boss kill (GameManager.buildingGet); a boss kill gives one point.
public class BuildingManager : MonoBehaviour
{
    public static BuildingManager Instance { get; private set; }

    // Name and description of the hovered building.
    public TextMeshProUGUI builduiname;
    public TextMeshProUGUI builduiex;
    public int buildingPoint;
    // The BudilingUI button waiting for the Realbuy confirm.
    public GameObject btn;
    public GameObject Realbuy;
    public GameObject nomoney;

    private void Awake()
    {
        Instance = this;
    }

    // Realbuy's confirm: spends a point and turns the chosen building on. The panel stays open while points are
    // left to spend (none: nomoney); its own close button (volumeOn, storeOM_Invoke) goes on to the shop.
    public void realbuy()
    {
        BudilingUI building = btn.GetComponent<BudilingUI>();
        buildingPoint -= 1;
        building.powerup = true;
        building.powerongreen.SetActive(true);
        building.thispre.SetActive(true);
        // The buildings that grow from this one can be bought from now on (white when the panel next opens).
        foreach (GameObject child in building.childs)
            child.GetComponent<BudilingUI>().btnins = true;
        Realbuy.SetActive(false);
    }
}
