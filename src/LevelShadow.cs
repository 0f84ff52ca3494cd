/*
 * Builds a drop shadow for a level's tilemaps by cloning them. Awake copies the GroundMap child,
 * and SetSkillMapShadow does the same for an optional SkillMap child after removing the copy's
 * children. Each copy is reparented under this object and drawn with the shadow material at
 * sorting order -1, half a unit lower. Its Tilemap, both colliders and Rigidbody2D are turned off.
 * With isupdate set, Update copies the rotation of GroundMap's parent onto the ground shadow each
 * frame.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class LevelShadow : MonoBehaviour
{

    private GameObject groundMap;
    private GameObject shadowMap;

    public bool isupdate;

    private void Awake()
    {
        groundMap = CandyUtils.FindGameObject(gameObject, "GroundMap");

        // The clone brings every component of GroundMap, which is why its physics parts are
        // switched off below.
        shadowMap = Instantiate(groundMap);
        shadowMap.transform.SetParent(transform);
        shadowMap.name = "ShadowMap";
        TilemapRenderer tr = shadowMap.GetComponent<TilemapRenderer>();
        tr.material = Resources.Load<Material>("Entities/Materials/GroundShadowMat");
        tr.sortingOrder = -1;
        shadowMap.transform.localPosition = new Vector3(0, -0.5f, 0);

        shadowMap.GetComponent<Tilemap>().enabled = false;
        shadowMap.GetComponent<CompositeCollider2D>().enabled = false;
        shadowMap.GetComponent<TilemapCollider2D>().enabled = false;
        shadowMap.GetComponent<Rigidbody2D>().simulated = false;
    }

    public void SetSkillMapShadow()
    {
        GameObject skillMap = CandyUtils.FindGameObject(gameObject, "SkillMap");
        // Does nothing when there is no SkillMap child.
        if (skillMap)
        {
            GameObject skillMapShadow = Instantiate(skillMap);
            //Destroy children
            CandyUtils.DestoryAllChildren(skillMapShadow);
            skillMapShadow.transform.SetParent(transform);
            skillMapShadow.name = "SkillMapShadowMap";
            TilemapRenderer tr = skillMapShadow.GetComponent<TilemapRenderer>();
            tr.material = Resources.Load<Material>("Entities/Materials/GroundShadowMat");
            tr.sortingOrder = -1;
            skillMapShadow.transform.localPosition = new Vector3(0, -0.5f, 0);

            skillMapShadow.GetComponent<Tilemap>().enabled = false;
            skillMapShadow.GetComponent<CompositeCollider2D>().enabled = false;
            skillMapShadow.GetComponent<TilemapCollider2D>().enabled = false;
            skillMapShadow.GetComponent<Rigidbody2D>().simulated = false;
        }
    }

    void Update()
    {
        if (isupdate)
        {
            // Only the ground shadow follows this rotation; the skill-map shadow keeps its own.
            shadowMap.transform.localRotation = groundMap.transform.parent.localRotation;
        }
    }
}
