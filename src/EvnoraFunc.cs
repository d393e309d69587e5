/*
 * Static helpers shared across the game: audio mixer level setters, binary file save and load,
 * random sampling, animator move-state flags for an Actor, CSV parsing from a Resources text
 * asset, and scene-tree cleanup.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using DG.Tweening;

public class EvnoraFunc
{
    public static Tweener cameraTweener = null;
    /// <summary>
    /// Matches a comma only when an even number of quote characters follow it on the line, i.e. a
    /// comma outside quoted fields, so a,"b,c",d splits into a, "b,c" and d.
    /// </summary>
    private static string SPLIT_RE = @",(?=(?:[^""]*""[^""]*"")*(?![^""]*""))";
    /// <summary>
    /// Accepts any of the four line-ending forms; blank lines become empty strings that CSVRead
    /// skips.
    /// </summary>
    private static string LINE_SPLIT_RE = @"\r\n|\n\r|\n|\r";
    private static char[] TRIM_CHARS = { '\"' };

    /// <summary>
    /// 활성 상태에 따른 사운드 수치 조절
    /// </summary>
    /// <param name="f">0 ~ 1</param>
    public static void SetSFXValue(float f)
    {
        AudioMixer mixer = Resources.Load<AudioMixer>("AudioMixer");
        // Mathf.Lerp clamps f to 0..1 and maps it linearly from -80 to 0, so 0 gives -80, 0.5
        // gives -40 and 1 gives 0.
        mixer.SetFloat("SFX", Mathf.Lerp(-80f, 0f, f));
    }

    /// <summary>
    /// 배경음에 따른 사운드 수치 조절
    /// </summary>
    /// <param name="f">0 ~ 1</param>
    public static void SetBGMValue(float f)
    {
        AudioMixer mixer = Resources.Load<AudioMixer>("AudioMixer");
        mixer.SetFloat("BGM", Mathf.Lerp(-80f, 0f, f));
    }

    public static void SetBGMEQValue(bool zoom)
    {
        AudioMixer mixer = Resources.Load<AudioMixer>("AudioMixer");
        mixer.SetFloat("BGMEQ", zoom ? 0.3f : 1f);
    }

    public static void BinarySerialize<T>(T t, string filePath)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // FileMode.Create replaces any existing file at the path.
        FileStream stream = new FileStream(@filePath, FileMode.Create);
        formatter.Serialize(stream, t);
        stream.Close();
    }

    public static T BinaryDeserialize<T>(string filePath)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // Throws if the file is missing; the cast throws if the stored type is not T. The stream is
        // closed either way.
        using (FileStream stream = new FileStream(@filePath, FileMode.Open))
        {
            return (T)formatter.Deserialize(stream);
        }
    }

    public static void OnDisableAnimation(Animator animator)
    {
        animator.SetBool("isRunning", false);
        animator.SetBool("isWalking", false);
        animator.SetBool("isSprinting", false);
    }

    public static Vector3 RandomInCone(float radius)
    {
        // The radius argument is used as a full cone angle in degrees: halved and converted to
        // radians, e.g. 90 gives a 45 degree half-angle and z drawn from about 0.707 to 1. A
        // uniform z with a uniform angle gives a unit vector spread evenly over that cap around
        // +Z.
        float z = UnityEngine.Random.Range(Mathf.Cos(radius * Mathf.PI / 360f), 1f);
        float theta = UnityEngine.Random.Range(0, 2 * Mathf.PI);

        float x = Mathf.Sqrt(1f - z * z) * Mathf.Cos(theta);
        float y = Mathf.Sqrt(1f - z * z) * Mathf.Sin(theta);

        return new Vector3(x, y, z);
    }

    public static bool IsRate(float rate)
    {
        if (rate == 0f)
        {
            return false;
        }
        // Random.value can return exactly 1, so without this shortcut a rate of 1 could return
        // false; otherwise, e.g. rate 0.3, the result is true when the draw is below 0.3.
        if (rate == 1f)
        {
            return true;
        }

        float r = UnityEngine.Random.value;
        if (r >= rate)
        {
            return false;
        }
        return true;
    }

    public static float HorizontalAngle(Vector3 vector)
    {
        // Swaps to (z, x) so the angle is measured in the horizontal plane from +Z toward +X:
        // (1,0,0) gives 90, (-1,0,0) gives -90 and (0,0,-1) gives 180.
        Vector2 v2 = new Vector2(vector.z, vector.x);

        if (v2.sqrMagnitude > 0.01f)
        {
            v2.Normalize();
        }

        float sign = v2.y < 0 ? -1.0f : 1.0f;
        return Vector2.Angle(Vector2.right, v2) * sign;
    }

    public static void SetupMoveAnimation(Actor actor)
    {
        // Clears all three flags first so only one ends up set; agent speed 3 or more sprints, 2
        // up to 3 runs, and anything lower, e.g. 1.5, walks.
        OnDisableAnimation(actor.animator);
        if (actor.agent.speed >= 3)
        {
            actor.animator.SetBool("isSprinting", true);
        }
        else if (actor.agent.speed >= 2)
        {
            actor.animator.SetBool("isRunning", true);
        }
        else
        {
            actor.animator.SetBool("isWalking", true);
        }
    }

    public static void RestoreMoveAnimation(Actor actor)
    {
        // Re-applies speed-based flags only when none is set, leaving an existing move state
        // unchanged.
        bool isMoveAnimationPlay = actor.animator.GetBool("isSprinting") || actor.animator.GetBool("isRunning") || actor.animator.GetBool("isWalking");
        if (isMoveAnimationPlay == false)
        {
            SetupMoveAnimation(actor);
        }
    }

    public static Dictionary<string, Dictionary<string, string>> CSVRead(string file)
    {
        Dictionary<string, Dictionary<string, string>> csv = new Dictionary<string, Dictionary<string, string>>();
        string[] lines = Regex.Split((Resources.Load(file) as TextAsset).text, LINE_SPLIT_RE);
        if (lines.Length <= 1)
        {
            return csv;
        }

        // The first line is the header and the first column of each row is its key; cells from
        // column 1 onward are stored under the matching header name, so a row shorter than the
        // header just lacks those keys.
        string[] header = Regex.Split(lines[0], SPLIT_RE);
        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = Regex.Split(lines[i], SPLIT_RE);
            if (values.Length == 0 || values[0] == "")
            {
                continue;
            }

            Dictionary<string, string> row = new Dictionary<string, string>();
            for (int j = 1; j < header.Length && j < values.Length; j++)
            {
                string value = values[j];
                value = value.TrimStart(TRIM_CHARS).TrimEnd(TRIM_CHARS).Replace("\\", "");
                value = value.Replace("<br>", "\n");
                value = value.Replace("<c>", ","); //특정 모델이름이 .Split 을 통해 잘려버리는 문제때문에 csv 파일에서 ,치환
                row[header[j]] = value;
            }
            // Dictionary.Add throws ArgumentException when two rows share a first-column key.
            csv.Add(values[0], row);
        }
        return csv;
    }

    public static void DestroyChildren(Transform t)
    {
        bool isPlaying = Application.isPlaying;

        while (t.childCount != 0)
        {
            Transform child = t.GetChild(0);
            if (isPlaying)
            {
                // Destroy takes effect later in play mode, so detaching the child is what lowers
                // childCount and lets the loop end; edit mode destroys at once.
                child.SetParent(null);
                GameObject.Destroy(child.gameObject);
            }
            else
            {
                GameObject.DestroyImmediate(child.gameObject);
            }
        }
    }

    public static void TextureCaching(GameObject obj)
    {
        if(obj == null)
        {
            return;
        }

        Renderer[] renderers = obj.GetComponentsInChildren<Renderer>(true);
        foreach (Renderer r in renderers)
        {
            if (r.sharedMaterials != null && r.sharedMaterials.Length > 0)
            {
                foreach (Material m in r.sharedMaterials)
                {
                    if (m && m.HasProperty("_MainTex"))
                    {
                        Texture t = m.mainTexture;
                    }
                }
            }
        }
    }
}
