using UnityEngine;

public class DrinkCoffee : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

	void OnMouseDown()
    {
        print("On Mouse Down Drink");
        // Both triggers are set on the same click, so the Animator controller decides whether
        // Normal follows Drink.
        GetComponent<Animator>().SetTrigger("Drink");
        GetComponent<Animator>().SetTrigger("Normal");

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
