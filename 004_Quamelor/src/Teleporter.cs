/*
 * Turns a pointing ray into a teleport target. MeshAnalyzer finds the material under a hit by
 * matching the hit triangle to a submesh. Teleporter.GetPosition casts against a single surface
 * layer and fills a TeleportPosition with hit, normal, feet and head points. A floor hit lands on
 * the spot. A wall hit steps back from the wall, or through it when the material looks like glass,
 * then drops to a nearby floor or hovers. A miss projects the ray onto a horizontal plane at the
 * character's height, at most 1000 units away. A separate helper shrinks the preview when the aim
 * point is close.
 */
using UnityEngine;

using Quamelor.BaseDALMERA.Character;


public class MeshAnalyzer : MonoBehaviour
{
    private static MeshAnalyzer WorldReference;

    protected bool IsAwoken = false;


    protected void Awake()
    {
        if (!IsAwoken)
        {
            IsAwoken = true;
            WorldReference = this;
        }
    }

    public void SetUp()
    {
        Awake();
    }


    /// <summary>
    /// Reads only the MeshFilter on the collider's own GameObject and returns null when there is no
    /// filter or no mesh.
    /// </summary>
    private static Mesh GetMesh(Collider col)
    {
        // Use mesh filter to get meshes
        MeshFilter mf = col.GetComponent<MeshFilter>();
        if (mf)
        {
            Mesh m = mf.sharedMesh;
            if (m)
            {
                return m;
            }
        }
        return null;
    }

    public static Material GetHitMaterial(RaycastHit hit)
    {
        if (hit.collider)
        {
            Mesh m = GetMesh(hit.collider);
            MeshRenderer mr = hit.collider.GetComponent<MeshRenderer>();

            // Unity reports triangleIndex as -1 when the hit collider is not a MeshCollider, so
            // those hits return null.
            if (m && mr && hit.triangleIndex >= 0)
            {
                if (m.triangles.Length >= hit.triangleIndex * 3 + 2)
                {
                    // The three vertex indices of the hit triangle; for example, triangleIndex 4
                    // reads entries 12, 13 and 14.
                    int[] hitArr = {
                        m.triangles[hit.triangleIndex * 3],
                        m.triangles[hit.triangleIndex * 3 + 1],
                        m.triangles[hit.triangleIndex * 3 + 2]
                    };
                    int subMeshIndex = -1;
                    // Scans every submesh for the same vertex triple in the same order. The last
                    // match wins, and its submesh index is used as the material slot.
                    for (int i = 0; i < m.subMeshCount; i++)
                    {
                        int[] tris = m.GetTriangles(i);
                        for (int j = 0; j < tris.Length; j += 3)
                        {
                            if (tris[j] == hitArr[0] && tris[j + 1] == hitArr[1] && tris[j + 2] == hitArr[2])
                            {
                                subMeshIndex = i;
                            }
                        }
                    }
                    // Returns null when the renderer has fewer materials than the matched submesh
                    // index needs.
                    if (subMeshIndex != -1 && subMeshIndex < mr.materials.Length)
                    {
                        return mr.materials[subMeshIndex];
                    }
                }
            }
        }
        return null;
    }
}

/// <summary>
/// Contains static functions used to process hit - gaze detection
/// </summary>
public class Teleporter : MonoBehaviour
{
    private static Teleporter WorldReference;

    private const float MaxRayDistance = 10000;
    private const float MaxPlanePortDistance = 1000;
    private const float ShellDistance = 0.5f;
    private const float DropScanDistance = 3f;
    private const float HeadHeight = 1.6f;

    private const float PreviewScaleSwitchDistance = 5f;
    private const float PreviewScaleBase = 1f;
    private const float PreviewScaleClose = 0.1f;

    /// <summary>
    /// As a layer mask, 1024 = 1 &lt;&lt; 10, so raycasts hit layer 10 only.
    /// </summary>
    private const int SurfaceLayerMask = 1024;

    protected bool IsAwoken = false;


    protected void Awake()
    {
        if (!IsAwoken)
        {
            IsAwoken = true;
            WorldReference = this;
        }
    }

    public void SetUp()
    {
        Awake();
    }


    /// <summary>
    /// Counts a normal as floor when its upward part exceeds half the sum of its horizontal parts.
    /// For a tilt along one axis this means tan(tilt) &lt; 2, about 63 degrees, so (0.707, 0.707,
    /// 0) passes and any downward normal fails.
    /// </summary>
    private static bool NormalIsFloor(Vector3 nor)
    {
        return nor.y > (Mathf.Abs(nor.x) + Mathf.Abs(nor.z)) / 2f;
    }
    
    /// <summary>
    /// Positions of raycast
    /// </summary>
    public static TeleportPosition GetPosition(Vector3 origin, Vector3 direction)
    {
        TeleportPosition posData = new TeleportPosition();
        Ray ray = new Ray(origin, direction);

        RaycastHit hit;
        bool hitSuccess = Physics.Raycast(ray, out hit, MaxRayDistance, SurfaceLayerMask);

        if (hitSuccess)
        {
            posData.HitPos = hit.point;
            posData.HitNor = hit.normal;

            //Landscape case
            if (NormalIsFloor(hit.normal))
            {
                posData.FeetPos = hit.point;
                posData.HeadPos = hit.point + Vector3.up * HeadHeight;
            }


            //Rest
            else
            {
                //Special Case: Hit a wall with a material that's see-through
                bool isGlass = false;
                // The glass test is a case-insensitive match on "glas", so names such as Glass or
                // Glas both count.
                Material mat = MeshAnalyzer.GetHitMaterial( hit);
                if(mat && mat.name.ToLower().Contains("glas"))
                {
                    isGlass = true;
                }

                // Example: a hit at (0,2,0) with normal (1,0,0) gives (0.5,2,0), or (-0.5,2,0)
                // behind the wall when the material is glass.
                Vector3 shellPos = hit.point + hit.normal * ShellDistance * (isGlass ? -1f : 1);
                Ray floorRay = new Ray(shellPos, Vector3.down);
                RaycastHit floorHit;

                // Looks down at most 3 units from the shell point for a floor.
                bool hitFloorSuccess = Physics.Raycast(floorRay, out floorHit, DropScanDistance, SurfaceLayerMask);
                if (hitFloorSuccess && NormalIsFloor(floorHit.normal)) //Case Dropping head
                {
                    posData.FeetPos = floorHit.point;
                    posData.HeadPos = floorHit.point + Vector3.up * HeadHeight;
                }

                else //Bird eye case
                {
                    // With no floor below, the head stays at the shell point and the feet hang 1.6
                    // units beneath it.
                    posData.FeetPos = shellPos + Vector3.down * HeadHeight;
                    posData.HeadPos = shellPos;
                }
            }
        }
        else
        {
            // Without a current character, posData is returned with none of its fields set here.
            ICharacter character = CharacterAdmin.Instance.GetCurrentCharacter();
            if (character == null)
                return posData;

            Vector3 headPos = character.GetParentTransform().position;
            // Fixed fallback point: 200 units along world -z and 100 units up from the character's
            // position.
            Vector3 feetPos = headPos + Vector3.forward * -200f + Vector3.up * 100f;

            // The horizontal plane passes through the character. A positive distance means the ray
            // meets that plane ahead of its origin.
            Plane plane = new Plane(Vector3.up, headPos);
            float distance = 0f;
            plane.Raycast(ray, out distance);

            if (distance > 0f)
            {
                // The offset from the origin is raised by 200. Only its horizontal length is
                // capped at 1000 and its height is kept; for example, a horizontal length of 3000
                // is scaled to one third.
                Vector3 virtualHit = ray.direction * distance + new Vector3(0, 200, 0);
                float magnitudeV2 = Vector3.Scale(virtualHit, new Vector3(1, 0, 1)).magnitude;
                float clampedMagnitudeV2 = Mathf.Min(magnitudeV2, MaxPlanePortDistance);//1000
                Vector3 clampedV2 = virtualHit / magnitudeV2 * clampedMagnitudeV2;
                clampedV2.y = virtualHit.y;

                Vector3 pos = ray.origin + clampedV2;

                posData.HitPos = pos;
                // The normal points back along the ray, toward the viewer.
                posData.HitNor = -ray.direction;
                posData.FeetPos = pos + HeadHeight * Vector3.down;
                posData.HeadPos = pos;
            }

            else
            {
                posData.HitPos = feetPos;
                posData.HitNor = Vector3.up;
                posData.FeetPos = feetPos + Vector3.down * HeadHeight;
                posData.HeadPos = feetPos;
            }
        }

        return posData;
    }

    /// <summary>
    /// Returns scale 1 when the aim is more than 5 units away, otherwise 0.1; for example, a
    /// distance of 3 gives 0.1 on every axis.
    /// </summary>
    public static Vector3 GetScaleTeleportPreview(Vector3 sourcePos, Vector3 aimPos)
    {
        float distanceToAim = (sourcePos - aimPos).magnitude;


        if (distanceToAim > PreviewScaleSwitchDistance)
        {
            return Vector3.one * PreviewScaleBase;
        }
        else
        {
            return Vector3.one * PreviewScaleBase * PreviewScaleClose;
        }
    }
}
