/*
 * Grows a sprite outward while fading it, then destroys it; along the way it hits targets and
 * removes enemy bullets it touches.
 */
using DG.Tweening;
using UnityEngine;

public class ShockWaveObject : MonoBehaviour
{
    private float endScale = 1;
    private SpriteRenderer sprite;

    private void Awake() {
        sprite = gameObject.GetComponent<SpriteRenderer>();
        int shockWaveLvl = SkillManager.Instance.GetSkillLevel(SkillManager.SkillType.ShockWave);
        // Skill levels 1–4 give end scales 2–5; any other level keeps the default of 1.
        if (shockWaveLvl == 1)
            endScale = 2;
        else if (shockWaveLvl == 2)
            endScale = 3;
        else if (shockWaveLvl == 3)
            endScale = 4;
        else if (shockWaveLvl == 4) endScale = 5;
    }

    private void Start() {
        var seq = DOTween.Sequence();
        seq.Append(transform.DOScale(Vector3.one * endScale, 0.5f));

        // The fade starts at 0.2 s and lasts 0.3 s, so it ends together with the 0.5 s scale-up,
        // and the sprite is fully transparent when OnComplete destroys it.
        seq.Insert(0.2f, DOTween.ToAlpha(() => sprite.color, x => sprite.color = x, 0f, 0.3f));

        seq.OnComplete(() => { Destroy(gameObject); });
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.tag == "Target")
            collision.GetComponent<Target>().Hit();
        else if (collision.tag == "Bullet")
            collision.GetComponent<Bullet>().DestroySelf();
        else if (collision.tag == "BulletCannon") collision.GetComponent<BulletCannon>().DestroySelf();
    }
}
