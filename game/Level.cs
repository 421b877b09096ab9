/*
 * Per-level nutrient counts and extra time, serializable so Unity can store them.
 */
using System;

[Serializable]
public class Level
{
    public int numberOfCarbs;
    public int numberOfProteins;
    public int numberOfFats;
    public int numberOfVitamins;
    public int numberOfMinerals;
    public int additionalTime = 40;
}
