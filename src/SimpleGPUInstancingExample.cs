/*
 * Spawns 1000 copies of Prefab at random points, with x and z in -4..4 and y in 0..8. It turns on
 * instancing for the shared material and gives each copy a random _Color through its own property
 * block.
 */
using UnityEngine;

public class SimpleGPUInstancingExample : MonoBehaviour
{
    public Transform     Prefab;
    public Material      InstancedMaterial;

    void Awake()
    {
        InstancedMaterial.enableInstancing = true;
        var size = 4.0f;
        for (var i = 0; i < 1000; i++)
        {
            var p = Instantiate(Prefab, new Vector3(Random.Range(-size, size), size + Random.Range(-size, size), Random.Range(-size, size)), Quaternion.identity);

            var props = new MaterialPropertyBlock();
            var color = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
            props.SetColor("_Color", color);
            p.GetComponent<MeshRenderer>().SetPropertyBlock(props);
        }
    }
}
