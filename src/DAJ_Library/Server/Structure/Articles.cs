using System.Collections.Generic;

namespace DAJ_Library.Server.Structure
{
    /// <summary>
    /// The articles of a frame: each container is filed under the article of its ArticleIndex.
    /// </summary>
    public class Articles
    {
        public List<Article> ArticleList { get; } = new List<Article>();

        public void AddContainer(Container container)
        {
            var article = GetArticle(container.ArticleIndex);
            if (article == null)
            {
                article = new Article { ArticleIndex = container.ArticleIndex };
                ArticleList.Add(article);
            }

            article.Add(container);
        }

        public Article GetArticle(int index)
        {
            return ArticleList.Find(a => a.ArticleIndex == index);
        }
    }
}
