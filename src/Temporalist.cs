/*
 * The Temporalist, a tier-2 class that has its name (HeroesNames) and its quotes (TemporalistQS)
 * but no class file in the first commit.
 */
public class Temporalist : Hero
{
    // gap: issue 5
}
