/*
 * Keeps Unity GameObjects in step with Entitas entities in the core pool. Awake subscribes one
 * handler to each group of interest. An entity with a Prefab but no View gets a pooled GameObject
 * linked to it and a View component, and most other handlers copy a newly added component
 * (transform, colour, stroke, rigidbody velocity, skin, ruler text) onto that view or its
 * children. Removing a View returns the object to the pool, while explosions and collected
 * checkpoints play their effect and then destroy entities. Handlers that read entity.view need the
 * view to exist before their component is added.
 */
using Entitas;
using UnityEngine;

public class ViewController : MonoBehaviour
{
	#region LifeCycle
	private void Awake()
	{
        // NoneOf(View) keeps entities that already have a view out of this group, and adding the
        // View in the handler takes the entity out of it.
        Pools.core.GetGroup(Matcher.AllOf(CoreMatcher.Prefab).NoneOf(CoreMatcher.View)).OnEntityAdded += OnEntityWithPrefabAdded;
        // This handler is bound to removal from the View group, so the component passed to it is
        // the removed ViewComponent.
        Pools.core.GetGroup(CoreMatcher.View).OnEntityRemoved += OnEntityWithPrefabRemoved;
        Pools.core.GetGroup(Matcher.AllOf(CoreMatcher.Transform)).OnEntityAdded += OnEntityWithTransformAdded;
        Pools.core.GetGroup(Matcher.AllOf(CoreMatcher.Color, CoreMatcher.Clickable)).OnEntityAdded += OnEntityWithColorAdded;
        Pools.core.GetGroup(Matcher.AllOf(CoreMatcher.StrokeTransform)).OnEntityAdded += OnEntityWithStrokeTransformAdded;
        Pools.core.GetGroup(Matcher.AllOf(CoreMatcher.StrokeColor, CoreMatcher.Clickable)).OnEntityAdded += OnEntityWithStrokeColorAdded;
        Pools.core.GetGroup(CoreMatcher.Explosion).OnEntityAdded += OnPieceExplosion;
        Pools.core.GetGroup(CoreMatcher.StarRuler).OnEntityAdded += OnStarRulerAdded;
        Pools.core.GetGroup(CoreMatcher.Checkpoint).OnEntityAdded += OnCheckpointAdded;
        Pools.core.GetGroup(CoreMatcher.ChallengeStarRuler).OnEntityAdded += OnChallengeStarRulerAdded;
        Pools.core.GetGroup(CoreMatcher.CollectStar).OnEntityAdded += OnStarCollect;
		Pools.core.GetGroup(CoreMatcher.Skin).OnEntityAdded += OnSkinAdded;
		Pools.core.GetGroup(CoreMatcher.CollectCheckpoint).OnEntityAdded += OnCheckpointCollected;
		Pools.core.GetGroup(CoreMatcher.Rigidbody).OnEntityAdded += OnRigidbodyAdded;
	}

	/// <summary>
	/// Unsubscribes the same groups and handlers as Awake when the controller is destroyed; each
	/// line must match its subscription there.
	/// </summary>
	private void OnDestroy()
	{
        Pools.core.GetGroup(Matcher.AllOf(CoreMatcher.Prefab).NoneOf(CoreMatcher.View)).OnEntityAdded -= OnEntityWithPrefabAdded;
        Pools.core.GetGroup(CoreMatcher.View).OnEntityRemoved -= OnEntityWithPrefabRemoved;
        Pools.core.GetGroup(Matcher.AllOf(CoreMatcher.Transform)).OnEntityAdded -= OnEntityWithTransformAdded;
        Pools.core.GetGroup(Matcher.AllOf(CoreMatcher.Color, CoreMatcher.Clickable)).OnEntityAdded -= OnEntityWithColorAdded;
        Pools.core.GetGroup(Matcher.AllOf(CoreMatcher.StrokeTransform)).OnEntityAdded -= OnEntityWithStrokeTransformAdded;
        Pools.core.GetGroup(Matcher.AllOf(CoreMatcher.StrokeColor, CoreMatcher.Clickable)).OnEntityAdded -= OnEntityWithStrokeColorAdded;
		Pools.core.GetGroup(CoreMatcher.Explosion).OnEntityAdded -= OnPieceExplosion;
		Pools.core.GetGroup(CoreMatcher.StarRuler).OnEntityAdded -= OnStarRulerAdded;
        Pools.core.GetGroup(CoreMatcher.Checkpoint).OnEntityAdded -= OnCheckpointAdded;
        Pools.core.GetGroup(CoreMatcher.ChallengeStarRuler).OnEntityAdded -= OnChallengeStarRulerAdded;
        Pools.core.GetGroup(CoreMatcher.CollectStar).OnEntityAdded -= OnStarCollect;
		Pools.core.GetGroup(CoreMatcher.Skin).OnEntityAdded -= OnSkinAdded;
		Pools.core.GetGroup(CoreMatcher.CollectCheckpoint).OnEntityAdded -= OnCheckpointCollected;
		Pools.core.GetGroup(CoreMatcher.Rigidbody).OnEntityAdded -= OnRigidbodyAdded;
	}

	#endregion
	#region Entitas
	private void OnEntityWithPrefabRemoved(Group group, Entity entity, int index, IComponent component)
    {
        ViewComponent view = (ViewComponent)component;
        // Unlinks the object from the entity before handing it back to the pool for reuse.
        view.gameObject.Unlink();
        view.gameObject.GetComponent<PooledObject>().ReturnObject();
    }

    private void OnEntityWithPrefabAdded (Group group, Entity entity, int index, IComponent component)
    {
        // The pool is keyed by the prefab's name; the object is parented under this controller and
        // activated before the View component is added.
        var gameObject = ObjectPool.GetInstance().GetObject(entity.prefab.name);
        gameObject.Link(entity, Pools.core);
        gameObject.transform.SetParent (transform);
        gameObject.SetActive(true);
        entity.AddView (gameObject);
    }

    void OnStarCollect (Group group, Entity entity, int index, IComponent component)
	{
        GameObject starActivatorObject = entity.view.gameObject;
        // Child 1 of the star's view is hidden once the star is collected.
        starActivatorObject.transform.GetChild(1).gameObject.SetActive(false);
    }

    private void OnEntityWithTransformAdded (Group group, Entity entity, int index, IComponent component)
    {
        GameObject gameObjectView = entity.view.gameObject;

        // Values go into local position, scale and rotation, so they are relative to this
        // controller's transform, which is the view's parent.
        gameObjectView.transform.localPosition = entity.transform.position.ToVector3();
        gameObjectView.transform.localScale = entity.transform.scale.ToVector3();
        gameObjectView.transform.localEulerAngles = entity.transform.eulerAngles.ToVector3 ();
    }

    private void OnEntityWithColorAdded (Group group, Entity entity, int index, IComponent component)
    {
        GameObject gameObjectView = entity.view.gameObject;
        gameObjectView.GetComponent<SpriteRenderer>().color = entity.color.color.ToColor();
    }

    private void OnEntityWithStrokeTransformAdded (Group group, Entity entity, int index, IComponent component)
    {
        // The stroke is the view's first child; its transform and colour are set apart from the
        // main sprite.
        GameObject gameObjectView = entity.view.gameObject.transform.GetChild(0).gameObject;

        gameObjectView.transform.localPosition = entity.strokeTransform.position.ToVector3();
        gameObjectView.transform.localScale = entity.strokeTransform.scale.ToVector3();
        gameObjectView.transform.localEulerAngles = entity.strokeTransform.eulerAngles.ToVector3 ();
    }

    private void OnEntityWithStrokeColorAdded (Group group, Entity entity, int index, IComponent component)
    {
        GameObject gameObjectView = entity.view.gameObject.transform.GetChild(0).gameObject;
        gameObjectView.GetComponent<SpriteRenderer>().color = entity.strokeColor.color.ToColor();
    }

    private void OnStarRulerAdded (Group group, Entity entity, int index, IComponent component)
    {
        GameObject number = entity.view.gameObject;
        // Shows the depth divided by 10, so a depth of 120 displays 12, and turns on child 1.
        number.transform.GetChild(0).GetComponent<TextMesh>().text = (entity.starRuler.depth / 10).ToString();
        number.transform.GetChild(1).gameObject.SetActive(true);
    }

    private void OnChallengeStarRulerAdded (Group group, Entity entity, int index, IComponent component)
    {
        GameObject number = entity.view.gameObject;
        number.transform.GetChild(0).GetComponent<TextMesh>().text = entity.challengeStarRuler.count.ToString();
        // Child 1 follows isEnabled, on or off, rather than always being shown as in
        // OnStarRulerAdded.
        number.transform.GetChild(1).gameObject.SetActive(entity.challengeStarRuler.isEnabled);
    }


    void OnSkinAdded (Group group, Entity entity, int index, IComponent component)
    {
        GameObject topPanel = entity.view.gameObject;
        var initialPanel = topPanel.transform.GetChild(0).gameObject;
		initialPanel.GetComponent<SpriteRenderer>().sprite = GameServices.GetSkinManager().GetSkinSprite();

		var skinExtraName = "extras";
		// Any earlier extra object is removed first, so applying a skin again does not stack
		// extras on the panel.
		if (topPanel.transform.Find(skinExtraName) != null)
		{
			Destroy(topPanel.transform.Find(skinExtraName).gameObject);
		}

		if (GameServices.GetSkinManager().GetSkin().isSpecial)
		{
			GameObject extra = Instantiate(GameServices.GetSkinManager().GetSkinExtraGo(), Vector3.zero, Quaternion.identity);
			extra.transform.parent = topPanel.transform;
			extra.transform.localPosition = Vector3.zero;
			extra.transform.localRotation = Quaternion.identity;
			// The fixed name lets the next skin change find and remove this object.
			extra.name = skinExtraName;

			// Init runs only if the extra object carries an ISpecialSkinController, and it
			// receives the top panel.
			var skinController = extra.GetComponent<ISpecialSkinController>();
			if (skinController != null)
			{
				skinController.Init(topPanel);
			}
		}
    }
    void OnPieceExplosion (Group group, Entity entity, int index, IComponent component)
    {
        Entity scoreEntity = Pools.ui.scoreEntity;
        GameServices.GetAudio().PlayEffect("REMOVE_BLOCK", 1f, 1f, false);
        GameObject pieceGameObject = entity.view.gameObject;
        int pieceId = pieceGameObject.GetComponent<Piece>().PieceId;
        // The explosion pool key is built from the piece id; the same string must be used to
        // return the object after 0.5 seconds.
        GameObject explosion = ObjectPool.GetInstance().GetObject("piece" + pieceId + "Explosion");
        explosion.SetActive(true);
        explosion.transform.position = pieceGameObject.transform.position;
        var particles = explosion.GetComponentsInChildren<ParticleSystem>();
        // Colour, rotation and scale are read from the piece's view before the entity is destroyed
        // at the end of this handler.
        var color = pieceGameObject.GetComponent<SpriteRenderer>().color;

        LeanTween.delayedCall(0.5f, delegate ()
        {
            explosion.SetActive(false);
            ObjectPool.GetInstance().ReturnObject(explosion, "piece" + pieceId + "Explosion");
        });
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].transform.parent.localEulerAngles = pieceGameObject.transform.localEulerAngles;
            particles[i].startColor = color;
            // Piece 0 sizes the emitter shape and burst to its scale: an absolute scale of 2 by
            // 1.5 gives a 2 x 1.5 x 1 shape and 2 * 1.5 * 20 = 60 particles. Other pieces scale
            // the particles' parent instead.
            if (pieceId == 0)
            {
                float width = Mathf.Abs (pieceGameObject.transform.localScale.x);
                float height = Mathf.Abs (pieceGameObject.transform.localScale.y);

                var shape = particles[i].shape;
                shape.scale = new Vector3(width, height, 1);
                particles[i].emission.SetBursts(new ParticleSystem.Burst [] {new ParticleSystem.Burst(0, (short)((width * height) * 20f))});
            }
            else
            {
                particles[i].transform.parent.localScale = pieceGameObject.transform.localScale;
            }
        }

        // Destroying the entity removes its View as well, which returns the piece's GameObject to
        // the pool through OnEntityWithPrefabRemoved.
        Pools.core.DestroyEntity(entity);
    }
    private void OnCheckpointAdded (Group group, Entity entity, int index, IComponent component)
    {
        GameObject checkpoint = entity.view.gameObject;
        checkpoint.transform.GetChild(0).gameObject.SetActive(true);
        checkpoint.transform.GetChild(1).gameObject.SetActive(true);
    }

    private void OnCheckpointCollected (Group group, Entity entity, int index, IComponent component)
    {
        var checkpoints = Pools.core.GetGroup(CoreMatcher.Checkpoint).GetEntities();

        foreach (var checkpoint in checkpoints)
        {
            // Checkpoints are matched by id; the trophy (child 1) and effect (child 0) are hidden
            // right away, and both entities are destroyed after 0.75 seconds.
            if (checkpoint.checkpoint.id == entity.collectCheckpoint.id)
            {
                var trophy = checkpoint.view.gameObject.transform.GetChild(1);
                trophy.gameObject.SetActive(false);

                var extraEffect = checkpoint.view.gameObject.transform.GetChild(0);
                extraEffect.gameObject.SetActive(false);

                float delay = 0.75f;
                LeanTween.delayedCall(delay, delegate ()
                {
                    // Both checks cover entities destroyed elsewhere during the delay, and a
                    // collect entity already destroyed by an earlier matching checkpoint's
                    // callback.
                    if (Pools.core.HasEntity(checkpoint))
                    {
                        Pools.core.DestroyEntity(checkpoint);
                    }
                    if (Pools.core.HasEntity(entity))
                    {
                        Pools.core.DestroyEntity(entity);
                    }
                });
            }
        }
    }
	private void OnRigidbodyAdded (Group group, Entity entity, int index, IComponent component)
	{
        GameObject gameObject = entity.view.gameObject;
		// Copies the entity's stored linear and angular velocity onto the view's Rigidbody2D once,
		// when the component is added.
		gameObject.GetComponent<Rigidbody2D>().velocity = entity.rigidbody.velocity.ToVector3();
		gameObject.GetComponent<Rigidbody2D>().angularVelocity = entity.rigidbody.angularVelocity;
	}
	#endregion
}
