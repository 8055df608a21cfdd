/*
 * Holds one enemy's stats, act options and attack prefabs; the battle controller copies the stats
 * at its Start and picks attacks by stage. This Start forces mercy to 0 out of 100.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public string name;
    public string ID;
    public bool cheaterBattle;
    
    [Space]
    public float attack;
    public float defense;
    
    [Space]
    public float health;
    public float maxHealth;
    
    [Space]
    public float mercy;
    public float maxMercy;
    
    [Space]
    public ActOption[] actOptions;

    
    
    [Space]
    public DeltaAttack[] attacks;

    
    
    private void Start()
    {
        mercy = 0;
        maxMercy = 100;
    }
}

[System.Serializable]
public class ActOption
{
    public string name;
    public float addedMercy;
    public int addedHealing;
}
