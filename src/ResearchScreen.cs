/*
 * Empty subclass of StationScreen that uses its opening and closing behaviour unchanged.
 */
using UnityEngine;

public class ResearchScreen : StationScreen 
{
    
}
