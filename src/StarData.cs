/*
 * Save data for a star, with no fields beyond the persistent base.
 */
using System;

[Serializable]
public class StarData : PersistentData {
}
