/*
 * Shows one breed info entry as a label pair: SetBreedData writes the entry's key to the name
 * label and its data to the value label.
 */
using UnityEngine;

public class InBreedItem : MonoBehaviour
{
    [SerializeField]
    private UILabel lblName;

    [SerializeField]
    private UILabel lblValue;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void SetBreedData(BreedInfoEntity breedData)
    {
        lblName.text = breedData.key;
        lblValue.text = breedData.data;
    }
}
