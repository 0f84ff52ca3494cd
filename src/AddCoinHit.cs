/*
 * Spawns a floating "+N" coin hint prefab under the Game object, placed at a randomly offset point
 * near a target, and writes the amount into its "num" text.
 */
using TMPro;
using UnityEngine;

public class AddCoinHit : MonoBehaviour
{
    private TextMeshPro mNumText;

    public static void ShowAddCoin(GameObject targetGo, int coin)
    {
        var gameGo = GameObject.Find("Game");
        var addCoinGo = CandyUtils.InstantiatePrefab("Effect/AddCoinHint", gameGo);
        addCoinGo.transform.position = targetGo.transform.position + new Vector3(Random.Range(-1f, 1f), Random.Range(2f, 1.5f), 0);
        addCoinGo.GetComponent<AddCoinHit>().ShowWithCoin(coin);
    }

    private void Awake()
    {
        // For an active prefab this runs during instantiation, so mNumText is already set when
        // ShowAddCoin calls ShowWithCoin right after creating the object.
        mNumText = CandyUtils.FindGameObject(gameObject, "num").GetComponent<TextMeshPro>();
    }

    public void ShowWithCoin(int coin)
    {
        mNumText.text = "+" + coin;    
    }

    private void DestroySelf()
    {
        Destroy(gameObject);
    }
}
