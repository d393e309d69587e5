/*
 * Keeps a sphere hit collider on the body of an animated target and registers it with the level's
 * TargetProgress until the owning Actor dies. Start hooks the death callback, locates a child
 * Animator, caches the collider's center and radius, and registers the collider. Each frame it
 * then moves itself to the Animator's body position. On death the callback unregisters the
 * collider.
 */
using UnityEngine;

public class TargetCollider : MonoBehaviour
{
    /// <summary>
    /// When cleared, the collider stops following the animated body and stays where it was last
    /// placed.
    /// </summary>
    public bool updateAnimation = true;

    Vector3 colliderCenter = Vector3.zero;

    GameObject animatorObject;

    float colliderRadius;

    GameObject debugSphere;

    public float ColliderRadius { get { return colliderRadius; } }


    // Start is called before the first frame update
    void Start()
    {
        //死亡イベントを追加
        AddDeadEvent();

        //アニメーションオブジェクトを探索する
        FindAnimationObject();

        //コライダ半径の初期化処理
        InitColliderRadius();

        //進捗率コライダーの監視機構に登録
        AddColliderToProgress();

    }

    // Update is called once per frame
    void Update()
    {
        //アニメーションの更新
        if( updateAnimation )
            UpdateAnimationObject();
    }

    //アニメーションオブジェクトの探索
    void FindAnimationObject() {
        // Needs a parent. The child search only happens when the parent has no Animator of its
        // own. When the parent does have one, animatorObject stays null and Update never moves
        // this object.
        if( transform.parent.GetComponent<Animator>() == null ) {
            Animator anim = transform.parent.GetComponentInChildren<Animator>();
            if( anim != null ) {
                animatorObject = anim.gameObject;
                //ワーニングログを消す
                anim.logWarnings = false;
            }
        }
    }

    //アニメーションオブジェクトに合わせて座標を変化させる
    void UpdateAnimationObject() {
        if( animatorObject != null ) {
            // bodyPosition is the humanoid body (centre of mass) world position, so the collider
            // tracks the character's torso rather than its root.
            transform.position = animatorObject.GetComponent<Animator>().bodyPosition;
        }
    }

    //コライダー半径を初期化する
    void InitColliderRadius() {
        SphereCollider col = GetComponent<SphereCollider>();

        // Without a SphereCollider, the center stays at zero and ColliderRadius reports 0.
        if( col != null ) {
            colliderCenter = col.center;
            colliderRadius = col.radius;
        }
    }

    //進捗率コライダーに自身を登録する
    void AddColliderToProgress() {
        //ゲームマネージャーのコントローラから対象のコライダーを探索し登録する
        TargetProgress progress
            = GameManager.Instance.gameController.targetProgress.GetComponent<TargetProgress>();

        if( progress != null ) {
            SphereCollider col = GetComponent<SphereCollider>();
            if( col != null ) {
                // Uses the same SphereCollider that RemoveColliderFromProgress later hands to
                // RemoveTargetCollider.
                progress.AddTargetCollider( col );
            }
        }
    }

    //進捗率コライダーから自身を外す
    void RemoveColliderFromProgress() {
        //ゲームマネージャーのコントローラから対象のコライダーを探索し外す
        TargetProgress progress
            = GameManager.Instance.gameController.targetProgress.GetComponent<TargetProgress>();

        if( progress != null ) {
            SphereCollider col = GetComponent<SphereCollider>();
            if( col != null ) {
                progress.RemoveTargetCollider( col );
            }
        }
    }

    //死亡イベントを追加
    void AddDeadEvent() {

        // GetComponentInParent also checks this GameObject, so the Actor may sit on this object or
        // on any ancestor.
        Actor actor = GetComponentInParent<Actor>();
        if( actor != null ) {
            actor.OnDeadEvents.Add( OnTargetDead );
        }
    }

    //ターゲットが死んだら発生する処理
    void OnTargetDead() {
        RemoveColliderFromProgress();
    }

    //半径内をデバッグ表示する球体を作る
    void CreateDebugSphere() {
        //球体を作る
        debugSphere = GameObject.CreatePrimitive( PrimitiveType.Sphere );      //球体生成
        // The primitive sphere is 1 unit across (radius 0.5), so scaling by 2 * colliderRadius
        // makes it match the collider's radius.
        debugSphere.transform.parent        = transform;                    //親を設定
        debugSphere.transform.localPosition = colliderCenter;               //位置設定
        debugSphere.transform.localScale    = Vector3.one * 2 * colliderRadius; //スケールを合わせる

        //当たり判定消す
        Destroy( debugSphere.GetComponent<SphereCollider>() );

        //マテリアルの透過関係の設定
        Material mat = debugSphere.GetComponent<Renderer>().material;
        // These values switch the Standard shader to its premultiplied Transparent mode at 30%
        // opacity. Queue 3000 is the transparent render queue. Accessing .material gives this
        // sphere its own material instance.
        if( mat != null ) {
            //マテリアルを透過用に設定
            mat.SetFloat( "_Mode", 3 );
            mat.SetColor( "_Color", new Color( 1, 1, 1, 0.3f ) );
            mat.SetInt( "_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One );
            mat.SetInt( "_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha );
            mat.SetInt( "_ZWrite", 0 );
            mat.DisableKeyword( "_ALPHATEST_ON" );
            mat.DisableKeyword( "_ALPHABLEND_ON" );
            mat.EnableKeyword( "_ALPHAPREMULTIPLY_ON" );
            mat.renderQueue = 3000;
        }
    }

}
