using UnityEngine;

/// <summary>
/// Holds the nutrient type this item was spawned as.
/// </summary>
public class Food : MonoBehaviour
{
    public NutrionType foodType;

    // Start is called before the first frame update
    private void Start()
    {
    }
}
