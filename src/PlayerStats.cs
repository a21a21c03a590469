/*
 * Tracks a player's accumulated score and current mass. The score is kept as a float and reported
 * rounded, and OnScoreUpdated is raised after each AddScore.
 */
using System;
using UnityEngine;

public class PlayerStats {
    private float score;
    private float mass;
    public event Action<int>    OnScoreUpdated;
    
    public float    Mass  => mass;
    public int      Score => Mathf.RoundToInt(score);
    
    public void AddScore(float score) {
        this.score += score;
        UpdateScore();
    }
    
    public void SetMass(float mass) {
        this.mass = mass;
    }
    
    private void UpdateScore() {
        if(OnScoreUpdated != null) {
            // Mathf.RoundToInt rounds halves to even, so a score of 2.5 is reported as 2.
            OnScoreUpdated.Invoke(Mathf.RoundToInt(score));
        }
    }
}
