using UnityEngine;

public class ItemInfo : MonoBehaviour
{
    // The parent container of the item prefab. Use to move item along the horizontal axis.
    public GameObject itemParent;

    //Item mesh prefab.
    public GameObject itemMeshObject;

    //Item locker, will be hide when purchased.
    public GameObject locker;

    public Material material;

	// Use this for initialization
	void Start () {
        itemMeshObject.GetComponent<MeshRenderer>().material = material;
     }

    public void Select()
    {
        PurchaseManager.Instance.Select(this, false);
    }
}
