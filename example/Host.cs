using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;

// The engine's part: loads the first scene, runs frames of 1/30 s and turns typed commands into
// touches and clicks; `screen` prints what the screen would show.
public static class Host
{
    const int SwipeFrames = 5;

    public static void Start()
    {
        string seed = Environment.GetEnvironmentVariable("GAME_SEED");
        UnityEngine.Random.InitState(string.IsNullOrEmpty(seed) ? 0 : int.Parse(seed));
        string screen = Environment.GetEnvironmentVariable("GAME_SCREEN");
        if (!string.IsNullOrEmpty(screen))
        {
            int[] size = Numbers(screen.Split('x')).Select(f => (int)f).ToArray();
            Screen.SetResolution(size[0], size[1], true);
        }
        string safeArea = Environment.GetEnvironmentVariable("GAME_SAFE_AREA");
        if (!string.IsNullOrEmpty(safeArea))
        {
            float[] r = Numbers(safeArea.Split(','));
            Screen.SetSafeArea(new Rect(r[0], r[1], r[2], r[3]));
        }
        Scenes.Register();
        Engine.LoadSceneNow(Scenes.First);
    }

    static float[] Numbers(string[] parts)
    {
        return parts.Select(p => float.Parse(p.Trim(), CultureInfo.InvariantCulture)).ToArray();
    }

    // Runs one command line; false when the run should end.
    public static bool Execute(string line)
    {
        int hash = line.IndexOf('#');
        if (hash >= 0) line = line.Substring(0, hash);
        line = line.Trim();
        if (line.Length == 0) return true;
        Engine.Print("> " + line);
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        float[] args = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f).ToArray();
        switch (words[0])
        {
            case "wait": Engine.Run(args[0]); break;
            case "tap": Tap(string.Join(" ", words.Skip(1))); break;
            case "hold": Hold(words[1], args[1]); break;
            case "swipe": Swipe(new Vector2(args[0], args[1])); break;
            case "pinch": Pinch(args[0]); break;
            case "touch": Touch(new Vector2(args[0], args[1]), args[2]); break;
            case "screen": PrintScreen(); break;
            case "gizmos": PrintGizmos(); break;
            case "quit": return false;
            default: Engine.Print("unknown command: " + words[0]); break;
        }
        return true;
    }

    static GameObject FindUI(string name)
    {
        foreach (RectTransform rt in UnityEngine.Object.FindObjectsOfType<RectTransform>())
        {
            if (rt.name == name && rt.gameObject.activeInHierarchy) return rt.gameObject;
        }
        Engine.Print("no active UI object named " + name);
        return null;
    }

    static void Tap(string name)
    {
        GameObject go = FindUI(name);
        if (!go) return;
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        ETCButton etc = go.GetComponent<ETCButton>();
        if (button) button.onClick.Invoke();
        else if (toggle) toggle.isOn = !toggle.isOn;
        else if (etc)
        {
            etc.Press();
            Engine.Step();
            etc.Release();
        }
        else Engine.Print(name + " is not a button");
        Engine.Step();
    }

    static void Hold(string name, float seconds)
    {
        GameObject go = FindUI(name);
        ETCButton etc = go ? go.GetComponent<ETCButton>() : null;
        if (!etc)
        {
            if (go) Engine.Print(name + " is not a held button");
            return;
        }
        etc.Press();
        Engine.Run(seconds);
        etc.Release();
        Engine.Step();
    }

    static Vector2 Centre => new Vector2(Screen.width / 2f, Screen.height / 2f);

    static void Swipe(Vector2 delta)
    {
        EasyTouch.FingerDown(0, Centre);
        Engine.Step();
        for (int i = 1; i <= SwipeFrames; i++)
        {
            EasyTouch.FingerMove(0, Centre + delta * i / SwipeFrames);
            Engine.Step();
        }
        EasyTouch.FingerUp(0);
        Engine.Step();
    }

    static void Pinch(float distance)
    {
        Vector2 gap = new Vector2(100f, 0f);
        EasyTouch.FingerDown(0, Centre - gap);
        EasyTouch.FingerDown(1, Centre + gap);
        Engine.Step();
        for (int i = 1; i <= SwipeFrames; i++)
        {
            Vector2 spread = new Vector2(distance / 2f * i / SwipeFrames, 0f);
            EasyTouch.FingerMove(0, Centre - gap - spread);
            EasyTouch.FingerMove(1, Centre + gap + spread);
            Engine.Step();
        }
        EasyTouch.FingerUp(0);
        EasyTouch.FingerUp(1);
        Engine.Step();
    }

    static void Touch(Vector2 position, float seconds)
    {
        EasyTouch.FingerDown(0, position);
        Engine.Run(seconds);
        EasyTouch.FingerUp(0);
        Engine.Step();
    }

    static bool Visible(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            if (t.localScale.x == 0f || t.localScale.y == 0f) return false;
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group && group.alpha <= 0f) return false;
        }
        return true;
    }

    static string Describe(GameObject go)
    {
        List<string> parts = new List<string>();
        Text text = go.GetComponent<Text>();
        Slider slider = go.GetComponent<Slider>();
        Image image = go.GetComponent<Image>();
        if (text && text.enabled) parts.Add("\"" + text.text.Replace("\n", " ") + "\"");
        if (slider) parts.Add("slider " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
        if (image && image.enabled && image.fillAmount < 1f) parts.Add("fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        if (image && image.enabled && image.color.a > 0f && image.color.a < 1f) parts.Add("alpha " + image.color.a.ToString("0.00", CultureInfo.InvariantCulture));
        if (text && text.enabled && text.color.a < 1f) parts.Add("alpha " + text.color.a.ToString("0.00", CultureInfo.InvariantCulture));
        TargetIndicator indicator = go.GetComponent<TargetIndicator>();
        if (indicator && indicator.syncObject) parts.Add("for " + indicator.syncObject.name + " at " + Xy(go.transform.position) + " angle " + go.transform.localEulerAngles.z.ToString("0", CultureInfo.InvariantCulture));
        if (IsEdgeArrow(image) && image.enabled && image.color.a > 0f) parts.Add("at " + Xy(go.transform.position));
        RectTransform rect = go.transform as RectTransform;
        if (rect && go.GetComponent<FitSafeArea>()) parts.Add("anchors " + Xy(rect.anchorMin) + "-" + Xy(rect.anchorMax));
        CanvasScaler scaler = go.GetComponent<CanvasScaler>();
        if (scaler && scaler.matchWidthOrHeight > 0f && go.GetComponent<FitPadResolution>()) parts.Add("match " + scaler.matchWidthOrHeight.ToString("0.00", CultureInfo.InvariantCulture));
        if (image && image.enabled && image.sprite) parts.Add("sprite " + image.sprite.name);
        ETCButton etc = go.GetComponent<ETCButton>();
        if (go.GetComponent<Button>() || (etc && etc.visible)) parts.Add("[button]");
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle) parts.Add(toggle.isOn ? "[on]" : "[off]");
        bool shown = parts.Count > 0 || (image && image.enabled && image.color.a > 0f);
        return shown ? go.name + (parts.Count > 0 ? " " + string.Join(" ", parts) : "") : null;
    }

    static string Xy(Vector2 v)
    {
        return "(" + v.x.ToString("0.###", CultureInfo.InvariantCulture) + ", " + v.y.ToString("0.###", CultureInfo.InvariantCulture) + ")";
    }

    static bool IsEdgeArrow(Image image)
    {
        GameController c = GameManager.Instance ? GameManager.Instance.gameController : null;
        return image && c && (image == c.imageLeft || image == c.imageRight || image == c.imageUp || image == c.imageDown);
    }

    static void PrintScreen()
    {
        Engine.Print("screen " + Screen.width + "x" + Screen.height);
        if (ServiceManager.GetDeviceHieght() != Screen.height) Engine.Print("  device height " + ServiceManager.GetDeviceHieght());
        if (Screen.safeArea != new Rect(0f, 0f, Screen.width, Screen.height)) Engine.Print("  safe area " + Screen.safeArea);
        foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas>())
        {
            if (canvas.transform.parent && canvas.transform.parent.GetComponentInParent<Canvas>()) continue;
            foreach (RectTransform rt in canvas.GetComponentsInChildren<RectTransform>())
            {
                if (!Visible(rt)) continue;
                string line = Describe(rt.gameObject);
                if (line != null) Engine.Print("  ui " + line);
            }
        }
        GameManager game = GameManager.Instance;
        if (game)
        {
            foreach (Actor actor in game.actors.Where(a => a))
            {
                // The model's material shows the dead material a killed enemy takes.
                SkinnedMeshRenderer skin = actor.GetComponentInChildren<SkinnedMeshRenderer>(true);
                string material = skin && skin.sharedMaterial ? " material " + skin.sharedMaterial.name : "";
                // Models it carries besides its own (a parachute) follow, as on an object's line.
                Engine.Print("  actor " + actor.name + " health " + actor.health + (actor.IsLive ? " alive" : " dead") + (actor.gameObject.activeInHierarchy ? "" : " hidden") + material + Carried<MeshRenderer>(actor) + State(actor.GetComponentInChildren<Animator>(true)) + " at " + actor.transform.position);
            }
            foreach (StaticObject obj in game.staticObjs.Where(o => o))
            {
                TextMesh label = obj.GetComponentInChildren<TextMesh>();
                // Renderers the object shows on its children (a fuse's blink) follow its line.
                Engine.Print("  object " + obj.name + " health " + obj.health + (obj.IsLive ? " alive" : " dead") + (obj.gameObject.activeInHierarchy ? "" : " hidden") + " at " + obj.transform.position + Carried<Renderer>(obj) + (label ? " reads \"" + label.text + "\"" : ""));
            }
            foreach (HPBox box in UnityEngine.Object.FindObjectsOfType<HPBox>()) Engine.Print("  hpbox " + box.name + " health " + box.health + (box.GetComponent<EPOOutline.Outlinable>() is EPOOutline.Outlinable outline && outline.enabled ? " outlined" : "") + " at " + box.transform.position);
            foreach (CastleHitObject castle in UnityEngine.Object.FindObjectsOfType<CastleHitObject>()) Engine.Print("  castle " + castle.name + " health " + castle.health + " flag at " + castle.flagpoleObj.position);
            foreach (ObjectBillboard sign in UnityEngine.Object.FindObjectsOfType<ObjectBillboard>()) Engine.Print("  billboard " + sign.name + " at " + sign.transform.position + " faces " + sign.transform.forward);
            if (game.UserActor) Engine.Print("  avatar " + game.UserActor.name + " at " + game.UserActor.transform.position + Look(game.UserActor) + (game.UserActor.GetComponentsInChildren<Renderer>().Any(r => r.enabled) ? "" : " hidden"));
            if (game.currentStage && WeaponManager.Instance && WeaponManager.Instance.WeaponData)
            {
                AttackWeaponSpot spot = game.UserActor ? game.UserActor.GetComponentInChildren<AttackWeaponSpot>() : null;
                MeshRenderer model = spot ? spot.GetComponentInChildren<MeshRenderer>() : null;
                Engine.Print("  weapon " + WeaponManager.Instance.WeaponData.name + (model && !model.enabled ? " hidden" : ""));
                MinigunWeapon minigun = WeaponManager.Instance.Minigun;
                if (minigun)
                {
                    Hovl_Laser laser = minigun.GetComponentInChildren<Hovl_Laser>();
                    Engine.Print("  minigun at " + minigun.transform.localPosition + " before the camera, barrel at " + minigun.barrelObject.transform.localEulerAngles.z.ToString("0", CultureInfo.InvariantCulture) + " deg" + (laser ? laser.disabling ? ", laser going" : ", laser on" : ""));
                }
            }
        }
        else
        {
            foreach (MeshRenderer r in UnityEngine.Object.FindObjectsOfType<MeshRenderer>().Where(r => r.sharedMaterial))
            {
                Engine.Print("  object " + r.name + " layer " + r.gameObject.layer + " at " + r.transform.position + " color " + r.sharedMaterial.color);
            }
        }
        Camera cam = Camera.main;
        if (cam)
        {
            string filters = string.Join(" ", cam.GetComponents<MonoBehaviour>().Where(f => f.enabled && f.GetType().Name.StartsWith("CameraFilterPack_")).Select(f => f.GetType().Name.Substring(17)));
            Engine.Print("  camera at " + cam.transform.position + " aim " + cam.transform.forward + " fov " + cam.fieldOfView.ToString("0.0", CultureInfo.InvariantCulture) + (filters.Length > 0 ? " filters " + filters : ""));
        }
        foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying && s.loop))
        {
            Engine.Print("  sound " + source.clip.name + " looping");
        }
        foreach (ParticleSystem effect in UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Where(ps => ps.isPlaying))
        {
            Engine.Print("  effect " + effect.name + " at " + effect.transform.position);
        }
        foreach (BulletProjectile bullet in UnityEngine.Object.FindObjectsOfType<BulletProjectile>())
        {
            Engine.Print("  bullet at " + bullet.transform.position);
        }
        foreach (Component projectile in UnityEngine.Object.FindObjectsOfType<ProjectileBase>().Concat<Component>(UnityEngine.Object.FindObjectsOfType<ThrowSimulation>()).Concat(UnityEngine.Object.FindObjectsOfType<ParticleCollisionInstance>()))
        {
            Engine.Print("  projectile " + projectile.name + " at " + projectile.transform.position);
        }
        foreach (LauncherProjectile rocket in UnityEngine.Object.FindObjectsOfType<LauncherProjectile>())
        {
            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[1];
            if (rocket.GetComponent<ParticleSystem>().GetParticles(particles) > 0) Engine.Print("  rocket at " + particles[0].position + " to " + rocket.HitPos);
        }
    }

    // The avatar's skin mesh, its materials' colours and the animator state it plays.
    static string Look(GameObject avatar)
    {
        string look = "";
        SkinnedMeshRenderer skin = avatar.GetComponentInChildren<SkinnedMeshRenderer>();
        if (skin && skin.sharedMesh)
        {
            look += " mesh " + skin.sharedMesh.name + " colours " + string.Join(" ", skin.sharedMaterials.Where(m => m).Select(m => m.color));
        }
        return look + State(avatar.GetComponent<Animator>());
    }

    // The state the animator plays on layer 0, as " state NAME".
    static string State(Animator animator)
    {
        RuntimeAnimatorController controller = animator ? animator.runtimeAnimatorController : null;
        string state = controller ? controller.states.Select(s => s.name).FirstOrDefault(n => animator.GetCurrentAnimatorStateInfo(0).IsName(n)) : null;
        return state != null ? " state " + state : "";
    }

    // The models a thing shows on its children besides its own, as " +NAME".
    static string Carried<T>(Component owner) where T : Renderer
    {
        return string.Concat(owner.GetComponentsInChildren<T>().Where(r => r.enabled && r.gameObject != owner.gameObject).Select(r => " +" + r.name));
    }

    static void PrintGizmos()
    {
        Gizmos.Drawn.Clear();
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Select(mb => mb.gameObject).Distinct())
        {
            go.SendMessage("OnDrawGizmos", SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnDrawGizmosSelected", SendMessageOptions.DontRequireReceiver);
        }
        foreach (string line in Gizmos.Drawn) Engine.Print("  gizmo " + line);
    }
}
