/*
 * Keeps up to projectileLimit Harry projectiles in the level. Each frame below the limit it spawns
 * one, choosing a hallway through locationSelector that is at least 3 units from every tracked
 * projectile. Projectiles call RemoveProjectile to free their slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectileSpawnerScript : MonoBehaviour
{
    public GameControllerScript gc;
    public PlayerScript ps;
    public GameObject projui;
    public ChaserHarryScript ch;
    public AILocationSelectorScript locationSelector;
    public GameObject harryProjPrefab;
    public List<HarryProjectileScript> projectilesSpawned;
    public int projectileLimit = 15;
    bool searchingForSpot;
    int attempts;
    Vector3 spawnLocation;

    void Update()
    {
        // At most one projectile spawns per frame, so with the default limit an empty list refills
        // over 15 frames.
        if (projectilesSpawned.Count < projectileLimit)
        {
            SpawnProjectile();
        }
    }
    public void RemoveProjectile(HarryProjectileScript targetProj)
    {
        projectilesSpawned.Remove(targetProj);
    }
    void SpawnProjectile()
    {
        attempts = 0;
        searchingForSpot = true;
        // Up to 1000 tries. Each try calls GetNewTargetHallway and then reads the selector's own
        // position as the candidate spot.
        while (searchingForSpot && attempts < 1000)
        {
            bool hasClipping = false;
            locationSelector.GetNewTargetHallway();
            if (projectilesSpawned.Count > 0)
            {
                foreach (HarryProjectileScript existing in projectilesSpawned)
                {
                    Vector2 projectilePos = new Vector2(
                        existing.transform.position.x,
                        existing.transform.position.z
                    );

                    Vector2 hallwayPos = new Vector2(
                        locationSelector.transform.position.x, 
                        locationSelector.transform.position.z
                    );
                    // Distance is measured on x and z only, ignoring height.
                    if (Vector2.Distance(projectilePos, hallwayPos) < 3)
                    {
                        hasClipping = true;
                        Debug.Log($"prevented stack {projectilePos}, {hallwayPos}");
                        break;
                    }
                }
            }
            if (!hasClipping)
            {
                searchingForSpot = false;
                Debug.Log("found a spot!");
            }
            else
            {
                if (attempts >= (1000 - 1))
                {
                    Debug.Log(":(");
                }
            }
            attempts++;
        }
        // After the loop, the projectile spawns at the last candidate even if every try was too
        // close, with its height set to 4.
        spawnLocation = locationSelector.transform.position;
        spawnLocation = new Vector3(spawnLocation.x, 4, spawnLocation.z);
        HarryProjectileScript projectile = Instantiate(harryProjPrefab, spawnLocation, harryProjPrefab.transform.rotation).GetComponent<HarryProjectileScript>();
        projectilesSpawned.Add(projectile);
        // These references are handed over after Instantiate, so they are not yet set during the
        // projectile's Awake.
        projectile.ps = ps;
        projectile.projectileSpawner = this;
        projectile.ProjUi = projui;
    }
}
