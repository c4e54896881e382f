using UnityEngine;
using TMPro;

/// <summary>
/// Shows the score from the AttackHandler on the "Attacks" object in this object's TextMeshPro
/// text.
/// </summary>
public class points : MonoBehaviour
{
    private AttackHandler attackHandler;
    private TextMeshProUGUI pointsText;


    // Start is called before the first frame update
    void Start()
    {
        attackHandler = GameObject.Find("Attacks").GetComponent<AttackHandler>();
        
        
        pointsText = this.gameObject.GetComponent<TextMeshProUGUI>();
        
        
    }

    // Update is called once per frame
    void Update()
    {
        // the attack handler object is needed to get score value
        pointsText.text = attackHandler.score.ToString();
    }
}
