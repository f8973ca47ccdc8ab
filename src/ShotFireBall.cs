/*
 * Fireball projectile for the player, drawn from its own pool and placed in front with sorting
 * order 3900. It fades out once it is farther from its spawn point than its range, and passes hits
 * on enemy or boss layers to the target's OnTriggerEnter2DMine. When vanished by a call, it bursts
 * into four orange particles.
 */
using UnityEngine;

public class ShotFireBall : Token {
    public static TokenMgr<ShotFireBall> parent = null;

    float _power;
    int _lifeTime;
    float _range;
    float _towerX;
    float _towerY;
    float _shotScale;

    public static ShotFireBall Add(float px, float py, float direction, float speed, float power, int lifeTime, float range, float scale) {
        ShotFireBall shot = parent.Add(px, py, direction, speed);
        if (shot == null) {
            return null;
        }
        shot.Init(power, lifeTime, range, px, py, scale);
        // Order 3900 draws the fireball above any sprite with a lower order in the same sorting
        // layer.
        shot.SortingOrder = 3900;
        return shot;
    }

    public float Power {
        get {
            return this._power;
        }
    }

    public int LifeTime {
        get {
            return this._lifeTime;
        }
    }

    public float Range {
        get {
            return this._range;
        }
    }

    public float TowerX {
        get {
            return this._towerX;
        }
    }

    public float TowerY {
        get {
            return this._towerY;
        }
    }

    public float ShotScale {
        get {
            return this._shotScale;
        }
    }

    public void Init(float power, int lifeTime, float range, float towerX, float towerY, float scale) {
        this._power = power;
        this._lifeTime = lifeTime;
        this._range = range;
        this._towerX = towerX;
        this._towerY = towerY;
        this._shotScale = scale;
        this.SetScale(scale, scale);
    }


    void FixedUpdate() {
        float ax = this.X - this._towerX;
        float ay = this.Y - this._towerY;
        float l = Mathf.Sqrt(ax * ax + ay * ay);
        // Distance is measured from the spawn point kept in _towerX and _towerY, not from the
        // current tower.
        if (l > this._range && this._lifeTime > 0) {
            this._lifeTime = 0;
        }
        if (this._lifeTime <= 0) {
            this._lifeTime--;
        }
        if (this._lifeTime < 0) {
            // The shrink follows 1 + lifeTime * 0.1: at -2 the fireball is 0.8 of ShotScale, and
            // speed falls to 0.6 of the last step's speed each step.
            this.SetScale(this._shotScale * (1 + this._lifeTime * 0.1f), this._shotScale * (1 + this._lifeTime * 0.1f));
            this.MulVelocity(0.6f);
            if (this._lifeTime == -10) {
                base.Vanish();
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        // Hits are ignored outside GameMgr.eState.Main.
        if (GameMgr._state != GameMgr.eState.Main) {
            return;
        }
        string layerName = LayerMask.LayerToName(other.gameObject.layer);
        // The enemy or boss handler receives this fireball's GameObject.
        if (layerName == "E") {
            other.gameObject.GetComponent<EnemyMonsterBase>().OnTriggerEnter2DMine(base.gameObject);
        } else if (layerName == "Boss") {
            other.gameObject.GetComponent<BossMonster>().OnTriggerEnter2DMine(base.gameObject);
        }
    }

    public override void Vanish() {
        for (int i = 0; i < 4; i++) {
            int life = Random.Range(20, 40);
            float direction = this.Direction - 180 + Random.Range(-60, 60);
            float speed = Random.Range(1.0f, 1.5f);
            // Speed is multiplied by 320 / (320 + (ScreenWidth - 320) / 2), so wider screens give
            // slower particles.
            speed *= 320 / (320 + (Global.ScreenWidth - 320) / 2.0f);
            Particle p = Particle.Add(Particle.eType.Ball, life, this.X, this.Y, direction, speed);
            if (p) {
                p.Scale = 0.6f;
                p.SetColor(1f, 0.5f, 0);
            }
        }
        base.Vanish();
    }


}
