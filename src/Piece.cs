/*
 * Pooled object exposing its inspector-set piece id and type as read-only properties.
 */
using UnityEngine;

public class Piece : PooledObject {
    [SerializeField] int pieceId;
    [SerializeField] PieceType pieceType;

    public int PieceId {
        get {
            return pieceId;
        }
    }

    public PieceType PieceType {
        get {
            return pieceType;
        }
    }
}
