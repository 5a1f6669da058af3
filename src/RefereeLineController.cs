using UnityEngine;




/// <summary>
/// Spreads a row of referees across x and drops each onto the terrain.
/// </summary>
public class RefereeLineController : MonoBehaviour
{
    public GameObject[] Referees;




    /// <summary>
    /// Sets the position.
    /// </summary>
    /// <param name="position">Position.</param>
    public void SetPosition(Vector3 position)
    {
        for (int i = 0; i < Referees.Length; i++)
        {
            // Offsets of 15 units centred on index 4, so nine referees span −60 to +60.
            SetRefereePosition(Referees[i], position + new Vector3((i - 4) * 15.0f, 0.0f, 0.0f));
        }
    }




    /// <summary>
    /// Places a referee on the terrain below the given position.
    /// </summary>
    /// <param name="refereeObject">Referee object.</param>
    /// <param name="position">Position.</param>
    private void SetRefereePosition(GameObject refereeObject, Vector3 position)
    {
        RaycastHit hit;
        // The ray casts down from the given point, so callers must pass a point above the surface;
        // the cast reaches up to 1000 units.
        Ray ray = new Ray(position, Vector3.down);
        Collider collider = TerrainManager.Instance.GetTerrainColliderForPoint(position);

        if (collider == null)
        {
            // With no tile under the point, this referee keeps its previous position.
            return;
        }

        if (collider.Raycast(ray, out hit, 1000.0f))
        {
            refereeObject.transform.position = hit.point;
        }
    }
}
