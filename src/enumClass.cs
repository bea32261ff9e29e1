/*
 * Names the working-area kinds used to tag objects, starting with the city.
 */
using UnityEngine;

public class enumClass
{
    public enum workingEnum { city, thimberYard, furniture, dye, ironFoundry, metalwork, dyemetal, storage, transport }
}
