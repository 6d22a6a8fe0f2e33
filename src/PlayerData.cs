/*
 * Serializable record holding the player ship's persistent data and its super-coordinates.
 */
using System;

[Serializable]
public class PlayerData {
    public PersistentData playerShipData;
    public SuperCoordinates playerCoordinates;
}
