/*
 * Turns border trigger events into game state: a target entering plays a fall sound and creates a
 * core entity flagged game over, and a clickable leaving is marked fallen. Entities are found
 * through the collider's parent, so that parent must carry an entity link.
 */
using Entitas;
using UnityEngine;

public class Border : MonoBehaviour {
    
    private void OnTriggerEnter2D(Collider2D col) 
    {
        var entity = col.transform.parent.gameObject.GetEntityLink ().entity;

        if (entity.isTarget)
        {
            GameServices.GetAudio().PlayEffect ("OBJECTIVE_FALL", 1f, 1f, false);
            var gameOverEntity = Pools.core.CreateEntity();
            gameOverEntity.IsGameOver(true);
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        var clickable = col.transform.parent.gameObject.GetEntityLink().entity;
        
        if (clickable.isClickable)
        {
            clickable.IsFallen(true);
        }
    }
}
