/*
 * On each left mouse press that is not over an NGUI widget, a ray is cast from the main camera up
 * to 1000 units. If it hits a Player, firstClick is set on sEmploy and the role description is
 * chosen from a substring of the object's name.
 */
using UnityEngine;

public class UI_PickUpRole : MonoBehaviour
{
    public UI_Employ sEmploy;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            OnClick();
        }
    }

    void OnClick()
    {
        // hoveredObject is non-null when the pointer is over NGUI UI, so UI clicks do not also
        // pick a model behind them.
        if (UICamera.hoveredObject != null)
        {
            return;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 1000))
        {
            Player player = hit.transform.GetComponent<Player>();
            if (player != null)
            {
                // Set before the name checks, so it is set even for a Player whose name matches no
                // role.
                sEmploy.firstClick = true;
                var name = player.gameObject.name;
                // The first matching substring wins, in the order Boxer, Summoner, Warrior,
                // Wizard.
                if (name.Contains("Boxer"))
                {
                    sEmploy.ShowBoxerDesc(player);
                }
                else if (name.Contains("Summoner"))
                {
                    sEmploy.ShowSummonerDesc(player);
                }
                else if (name.Contains("Warrior"))
                {
                    sEmploy.ShowWarriorDesc(player);
                }
                else if (name.Contains("Wizard"))
                {
                    sEmploy.ShowWizardDesc(player);
                }
            }
        }
    }
}
