namespace DAJ_Library.Server.Structure
{
    /// <summary>
    /// A story's text as first seen, and where text has been inserted into it since. Positions
    /// count from 1, as the story's Characters do.
    /// </summary>
    public class CStory
    {
        private readonly InDesignServer.Story story;
        private string contents;
        // shift[position]: the characters inserted before that original position.
        private readonly int[] shift;

        public CStory(InDesignServer.Story story)
        {
            this.story = story;
            this.contents = story.Contents;
            this.shift = new int[this.contents.Length + 2];
        }

        /// <summary>
        /// Re-reads the story. The text added since the last reading is taken as one block, placed
        /// as early as the text allows, and shifts every original position at or after it.
        /// </summary>
        public void UpdateStoryTagPosition()
        {
            string current = this.story.Contents;
            int count = current.Length - this.contents.Length;
            if (count <= 0)
                return;

            int same = 0;
            while (same < this.contents.Length && this.contents[this.contents.Length - 1 - same] == current[current.Length - 1 - same])
                same++;
            // Where the block starts, counted from 1 in the text as last read.
            int insert = this.contents.Length - same + 1;
            for (int position = 1; position < this.shift.Length; position++)
            {
                if (position + this.shift[position] >= insert)
                    this.shift[position] += count;
            }
            this.contents = current;
        }

        /// <summary>
        /// The number of inserted characters before the original position.
        /// </summary>
        public int GetIndex(int position)
        {
            return this.shift[position];
        }
    }
}
