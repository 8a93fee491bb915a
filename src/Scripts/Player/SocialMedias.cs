/// <summary>
/// Names the social site a social-reward skin is tied to.
/// </summary>
public enum SocialMedias
{
    youtube,
    facebook,
    twitter
}
