/*
 * Keeps a single WeaponManager, created by Initialize under the GameManager object, that maps the
 * current slot to the stage's main or bonus weapon data. It builds what that weapon needs: a sound
 * object, a held model under the player's AttackWeaponSpot, and, for minigun data, a first-person
 * minigun on the main camera. Initialize must run before Instance is read. The stage's weapon data
 * must be set before Start, which instantiates its sound prefab. ChangeBonusWeapon switches to the
 * bonus slot and rebuilds each of these in turn.
 */
using UnityEngine;
using DG.Tweening;

public class WeaponManager : MonoBehaviour
{
    private static WeaponManager instance = null;
    private WeaponSound weaponSound = null; //무기별 사운드
    private MinigunWeapon minigun = null; //미니건씬,

    public enum WEAPON_SLOT
    {
        WEAPON_MAIN = 0,
        WEAPON_BONUS,
        WEAPON_SLOT_NUM
    }

    private WEAPON_SLOT currentSlot;
    private GameObject weaponObject;

    /// <summary>
    /// Logs an error but still returns null if Initialize has not run yet.
    /// </summary>
    public static WeaponManager Instance
    {
        get
        {
            if (instance == null)
            {
                Debug.LogError("WeaponManager 가 아직 초기화되지 않음");
            }
            return instance;
        }
    }

    /// <summary>
    /// Later calls do nothing once an instance exists.
    /// </summary>
    public static void Initialize()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("WeaponManager");
            instance = go.AddComponent<WeaponManager>();
            go.transform.parent = GameManager.Instance.transform;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        CreateWeaponSound();
    }

    // Update is called once per frame
    void Update()
    {
    }   

    public WeaponSound WeaponSound
    {
        get
        {
            if (weaponSound == null)
            {
                Debug.LogError("WeaponSound 가 아직 초기화되지 않음");
            }
            return weaponSound;
        }
    }

    /// <summary>
    /// Does nothing while a sound exists, so swapping it requires destroying and nulling
    /// weaponSound first, as ChangeBonusWeapon does.
    /// </summary>
    void CreateWeaponSound()
    {
        if (weaponSound == null)
        {
            GameObject go = Instantiate(WeaponData.sound);

            if (go != null)
            {
                weaponSound = go.GetComponent<WeaponSound>();
                go.transform.parent = this.transform;
            }
        }
    }

    public MinigunWeapon Minigun
    {
        get { return minigun; }
    }

    public void CreateMinigun()
    {
        // Only MinigunData itself passes this exact type check; for any other weapon the method
        // returns and minigun is left as it was.
        if (WeaponData.GetType() != typeof(MinigunData))
            return;

        MinigunData data = WeaponData as MinigunData;
        GameObject go = Instantiate(data.prefab);

        if (go != null)
        {
            // Parenting to the main camera at positionFPS keeps the gun in view, and the user's
            // actor is hidden while it exists.
            go.transform.parent = Camera.main.transform;
            go.transform.localPosition = data.positionFPS;
            go.transform.localRotation = Quaternion.identity;
            minigun = go.GetComponent<MinigunWeapon>();
            minigun.enabled = true;
            GameManager.Instance.SetUserActorVisible(false);
        }
    }

    public void DestroyMinigun()
    {
        if (minigun != null)
        {     
            Destroy(minigun.gameObject);

            minigun = null;
            // Showing the actor again undoes the hiding done in CreateMinigun.
            GameManager.Instance.SetUserActorVisible(true);
        }
    }

    public WEAPON_SLOT CurrentSlot
    {
        get { return currentSlot; }
    }
    public WeaponData WeaponData
    {
        get
        {
            return GetWeaponData(currentSlot);
        }
    }

    /// <summary>
    /// Any slot other than WEAPON_MAIN, including WEAPON_SLOT_NUM, reads the bonus data.
    /// </summary>
    public WeaponData GetWeaponData(WEAPON_SLOT slot)
    {
        if(slot == WEAPON_SLOT.WEAPON_MAIN)
        {
            return GameManager.Instance.currentStage.weaponData;
        }
        else
        {
            return GameManager.Instance.currentStage.weaponDataB;
        }
    }

    /// <summary>
    /// Writes only the main slot's data, whatever the current slot is.
    /// </summary>
    public void SetWeaponData(WeaponData weaponData)
    {
        GameManager.Instance.currentStage.weaponData = weaponData;
    }

    public void SetWeaponSlot(WEAPON_SLOT slot)
    {
        currentSlot = slot;
    }

    public bool HaveBonusWeapon()
    {
        return GameManager.Instance.currentStage.weaponDataB != null ? true : false;
    }

    /// <summary>
    /// The player must have an AttackWeaponSpot somewhere in its children; the new model replaces
    /// any previous one.
    /// </summary>
    public void CreateWeaponObject(GameObject player)
    {
        if(weaponObject != null)
            Destroy(weaponObject);

        Transform parent = 
            player.transform.GetComponentInChildren<AttackWeaponSpot>().transform;
        weaponObject = Instantiate(WeaponData.prefab, parent);
        // The model is shown at twice its prefab scale relative to the spot.
        weaponObject.transform.localScale = Vector3.one * 2f;
    }

    void DestroyWeaponObject()
    {
        if (weaponObject != null)
        {
            Destroy(weaponObject);
            weaponObject = null;
        }
    }

    public void SetShowWeapon(bool show)
    {
        if (weaponObject != null)
        {
            // Only MeshRenderers are toggled, so other renderer types on the model stay visible.
            MeshRenderer[] mrs = weaponObject.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer mr in mrs)
            {
                mr.enabled = show;
            }
        }
    }

    /// <summary>
    /// Order matters: the slot changes first, so that WeaponData, read by CreateWeaponSound,
    /// CreateWeaponObject and CreateMinigun, returns the bonus data.
    /// </summary>
    public void ChangeBonusWeapon()
    {
        if (!HaveBonusWeapon())
        {
            Debug.LogError("You don't have bonus weapon.");
            return;
        }

        SetWeaponSlot(WEAPON_SLOT.WEAPON_BONUS);
        if (weaponSound != null) Destroy(weaponSound.gameObject);
        weaponSound = null;
        CreateWeaponSound();
        GameManager.Instance.gameController.InitializeWeaponData();
        DestroyWeaponObject();
        CreateWeaponObject(GameManager.Instance.UserActor);
        DestroyMinigun();
        CreateMinigun();
    }
}
